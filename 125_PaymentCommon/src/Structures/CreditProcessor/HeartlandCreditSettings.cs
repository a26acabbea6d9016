/*
 * Holds the Heartland username plus a separate e-commerce username.
 */
namespace Payment.Common.Structures.CreditProcessor
{
    public class HeartlandCreditSettings
    {
        public string Username { get; set; }

        public string ECommerceUsername { get; set; }
    }
}
