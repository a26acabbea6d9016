namespace Pos.InStore.Messages.Responses
{
    /// <summary>
    /// What the in-store frontend service answers when a terminal adds a customer
    /// (customers/addCustomer). Its callers read none of its data, so it carries none.
    /// </summary>
    public class AddCustomerResponse
    {
    }
}
