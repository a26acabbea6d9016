/*
 * Base validation result holding an immutable source, code, severity and context. Only the
 * optional user-message override can be set after construction.
 */
using System;

namespace Pos.Settings.Validation.Messages
{
    public class ValidationMessage
    {
        private readonly int _code;
        private readonly string _context;
        private readonly ValidationMessageSeverity _severity;
        private readonly object _source;

        public int Code
        {
            get { return _code; }
        }

        public string Context
        {
            get { return _context; }
        }

        /// <summary>
        /// When set, ValidationMessageProcessor returns this function's result and skips all
        /// type-based message formatting.
        /// </summary>
        public Func<string> GetUserMessageOverride { get; set; }

        public ValidationMessageSeverity Severity
        {
            get { return _severity; }
        }

        public object Source
        {
            get { return _source; }
        }

        public ValidationMessage(object source, int code, ValidationMessageSeverity severity, string context)
        {
            _source = source;
            _code = code;
            _severity = severity;
            _context = context;
        }
    }
}
