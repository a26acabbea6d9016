/*
 * Contract for attaching an account to an order by its full and masked number.
 */
namespace Pos.Loyalty.Paytronix.Handlers.Customer
{
    public interface IAssignCustomerHandler
    {
        void AssignCustomer(long orderId, string accountNumber, string maskedCardNumber);
    }
}
