/*
 * Names the steps of a pay-at-table session, numbered 0 to 5 in declared order, so an unset value
 * reads as GetConfig.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Enums
{
    public enum SessionStatusType
    {
        GetConfig = 0,
        Login = 1,
        GetCheckDetails = 2,
        CheckConfirmation = 3,
        PaymentConfirmation = 4,
        Close = 5
    }
}
