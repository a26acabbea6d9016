namespace Payment.Contactless.Providers.Models
{
    /// <summary>
    /// Whether a request or response passed validation, and why not when it did not.
    /// </summary>
    public class RequestValidationResult
    {
        public bool IsValid { get; set; }

        public string ErrorMessage { get; set; }
    }
}
