/*
 * Implements the lookup wrapper by delegating to the mag stripe data's own account number read.
 */
using Pos.Windows;

namespace Pos.Loyalty.VELDALIX.Windows
{
    public class CustomerLookUpMagStripWrapper : ICustomerLookUpMagStripWrapper
    {
        public string GetAccountNumber(IMagStripeData magStripeData)
        {
            return magStripeData.GetAccountNumber();
        }
    }
}
