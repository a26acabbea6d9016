/*
 * PIN length runs from 3 to 12, with a default of 4 inside that range.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Constants
{
    public class PinConstants
    {
        public const int DefaultPinLength = 4;
        public const int MaximumPinLength = 12;
        public const int MinimumPinLength = 3;
    }
}
