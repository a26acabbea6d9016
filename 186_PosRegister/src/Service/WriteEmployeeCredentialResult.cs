namespace Pos.Register.Service
{
    /// <summary>
    /// The outcome of writing an employee's card number or PIN: success, or the message to show.
    /// </summary>
    public class WriteEmployeeCredentialResult
    {
        public bool Success { get; set; }

        public string ErrorMessage { get; set; }
    }
}
