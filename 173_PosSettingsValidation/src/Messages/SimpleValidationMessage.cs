namespace Pos.Settings.Validation.Messages
{
    /// <summary>
    /// Message used for other validation types, such as file validation.
    /// </summary>
    public class SimpleValidationMessage : ValidationMessage
    {
        private readonly string _message;

        public string Message
        {
            get { return _message; }
        }

        /// <summary>
        /// Unlike the property errors, the caller chooses the severity.
        /// </summary>
        public SimpleValidationMessage(object source, int code = 0, string message = null, ValidationMessageSeverity severity = ValidationMessageSeverity.Error, string context = null) 
            : base(source, code, severity, context)
        {
            _message = message;
        }
    }
}
