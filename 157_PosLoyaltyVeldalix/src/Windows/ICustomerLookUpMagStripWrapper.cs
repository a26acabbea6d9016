using System.Windows;
using Pos.Windows;

namespace Pos.Loyalty.VELDALIX.Windows
{
    /// <summary>
    /// Gets the loyalty account number from swiped card data.
    /// </summary>
    public interface ICustomerLookUpMagStripWrapper
    {
        /// <summary>
        /// Store application will read Account Number from multiple vendor
        /// </summary>
        string GetAccountNumber(IMagStripeData magStripeData);
    }
}
