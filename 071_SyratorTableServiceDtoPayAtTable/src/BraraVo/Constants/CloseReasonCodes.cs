/*
 * Holds the close reason text "TRANSACTION COMPLETED", which is 21 characters.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Constants
{
    public class CloseReasonCodes
    {
        public const string TransactionCompleted = "TRANSACTION COMPLETED";
    }
}
