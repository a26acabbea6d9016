/*
 * Adapter that reads the account number from magnetic-stripe data through MagStripeDataExtensions.
 */
using Pos.Windows;

namespace Pos.Loyalty.FENVIVIA.Windows
{
    public class CustomerLookUpMagStripWrapper : ICustomerLookUpMagStripWrapper
    {
        public string GetAccountNumber(IMagStripeData magStripeData)
        {
            return MagStripeDataExtensions.GetAccountNumber(magStripeData);
        }
    }
}
