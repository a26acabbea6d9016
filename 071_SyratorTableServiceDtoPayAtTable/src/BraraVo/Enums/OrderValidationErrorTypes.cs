/*
 * Gives the reasons order validation can fail; an unset value of 0 reads as None.
 */
namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Enums
{
    public enum OrderValidationErrorTypes
    {
        None = 0,
        NoOrders = 1,
        NoValidTill = 2,
        UserPermissions = 3
    }
}
