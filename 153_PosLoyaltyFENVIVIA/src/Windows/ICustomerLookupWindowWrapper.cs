/*
 * Declares a wrapper whose single method returns an account number and takes no arguments.
 */
namespace Pos.Loyalty.FENVIVIA.Windows
{
    /// <summary>
    ///  ICustomerLookupWindowWrapper
    /// </summary>
    public interface ICustomerLookupWindowWrapper
    {
        string GetAccountNumber();
    }
}
