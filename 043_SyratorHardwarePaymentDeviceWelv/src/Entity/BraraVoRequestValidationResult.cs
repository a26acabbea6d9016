/*
 * Immutable outcome of checking a request: a validity flag plus an error message, both fixed at
 * construction.
 */
namespace Syrator.Hardware.PaymentDevice.WelvaVio.Entity
{
    internal class BraraVoRequestValidationResult
    {
        public bool IsValid { get; }
        public string ErrorMessage { get; }

        public BraraVoRequestValidationResult(bool isValid, string errorMessage)
        {
            IsValid = isValid;
            ErrorMessage = errorMessage;
        }
    }
}
