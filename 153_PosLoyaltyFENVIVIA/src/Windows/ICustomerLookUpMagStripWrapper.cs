/*
 * Declares a wrapper that returns an account number taken from the given magnetic stripe data.
 */
namespace Pos.Loyalty.FENVIVIA.Windows
{
    using Pos.Windows;

    /// <summary>
    /// ICustomerLookUpMagStripWrapper.
    /// </summary>
    public interface ICustomerLookUpMagStripWrapper
    {
        string GetAccountNumber(IMagStripeData magStripeData);
    }
}
