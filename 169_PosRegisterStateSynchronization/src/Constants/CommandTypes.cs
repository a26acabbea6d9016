/*
 * Enumerates the command kinds that IPersistenceCommand.CommandType reports, numbered 0 through 10
 * with explicit values, so changing a number changes what any stored integer maps back to.
 */
namespace Pos.Register.StateSynchronization.Constants
{
    public enum CommandTypes
    {
        AddFutureDateOrderCommand = 0,
        AddLoyaltyActivityForNewCardCommand = 1,
        AddCustomerCommand = 2,
        ChangesetPublishedCommand = 3,
        DeleteLoyaltyActivityForOrderCommand = 4,
        ProcessClosedOrderForLoyaltyCommand = 5,
        SendElectronicReceiptCommand = 6,
        SendOrderBumpEmailCommand = 7,
        SetLoginCommand = 8,
        UpdateFutureDateOrderCommand = 9,
        UpdateFutureDateOrderStatusCommand = 10,
    }
}
