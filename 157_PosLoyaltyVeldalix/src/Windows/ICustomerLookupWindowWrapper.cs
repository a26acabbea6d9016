namespace Pos.Loyalty.Veldalix.Windows
{
    /// <summary>
    /// Gets the loyalty account number through a lookup window.
    /// </summary>
    public interface ICustomerLookupWindowWrapper
    {
        /// <summary>
        /// Store application will read Account Number from multiple vendor
        /// </summary>
        string GetAccountNumber();
    }
}
