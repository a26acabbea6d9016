/*
 * Default limits: screen timeout 140, search input length from 0 to 30, table numbers up to 10
 * characters, and cancellations 0.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Constants
{
    public class DefaultConstants
    {
        public const int DefaultAllowCancellations = 0;
        public const int DefaultMaximumSearchInputLength = 30;
        public const int DefaultMinimumSearchInputLength = 0;
        public const int DefaultScreenTimeout = 140;
        public const int MaxTableNumberLength = 10;
    }
}
