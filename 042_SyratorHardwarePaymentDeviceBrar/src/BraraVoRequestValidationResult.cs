/*
 * Immutable outcome of validating a request: a validity flag and an error message, both set once
 * at construction.
 */
namespace Syrator.Hardware.PaymentDevice.BraraVo;

public class BraraVoRequestValidationResult
{
    public bool IsValid { get; }
    public string ErrorMessage { get; }

    public BraraVoRequestValidationResult(bool isValid, string errorMessage)
    {
        IsValid = isValid;
        ErrorMessage = errorMessage;
    }
}
