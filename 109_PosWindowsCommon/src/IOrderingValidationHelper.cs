namespace Pos.Windows.Common
{
    /// <summary>
    /// The register's checks of a payment, tender and tip; the register hands in
    /// OrderingValidationHelper.
    /// </summary>
    public interface IOrderingValidationHelper
    {
        bool ValidatePaymentAmount(decimal amount);

        bool ValidateTender(Tender tender);

        bool ValidateTipAmount(decimal tipAmount);
    }
}
