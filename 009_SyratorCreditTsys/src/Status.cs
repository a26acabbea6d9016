/*
 * Parses the Status element found in batch close, card and report responses. It holds a numeric
 * code and a message, plus an optional severity, authorization code and reference number, all
 * exposed read-only.
 */
using System;
using System.Xml.Linq;

namespace Syrator.Credit.Tsys
{
    internal class Status
    {
        #region Fields and constants
        private string _authCode;
        private int _code;
        private string _message;
        private string _referenceNumber;
        private ErrorSeverity _severity;
        internal const string XmlName = "Status";
        #endregion

        #region Properties
        internal string AuthCode
        {
            get { return _authCode; }
        }
        internal int Code
        {
            get { return _code; }
        }
        internal string Message
        {
            get { return _message; }
        }
        internal string ReferenceNumber
        {
            get { return _referenceNumber; }
        }
        internal ErrorSeverity Severity
        {
            get { return _severity; }
        }
        #endregion

        #region Internal methods
        internal void FromXml(XElement element)
        {
            if (element.Name != XmlName)
            {
                throw new ArgumentException();
            }
            // Code is required and must be an integer; int.Parse throws when the element is
            // missing (null text) or holds non-numeric text. Message is null when its element is
            // absent.
            _code = int.Parse((string)element.Element("Code"));
            _message = (string)element.Element("Message");
            // Optional children are assigned only when present. On a fresh instance, a missing
            // severity stays at the ErrorSeverity default, and missing auth or reference values
            // stay null.
            XElement child = element.Element("Severity");
            if (child != null)
            {
                _severity = GetSeverity((string)child);
            }
            child = element.Element("Auth_Code");
            if (child != null)
            {
                _authCode = (string)child;
            }
            child = element.Element("Reference_Number");
            if (child != null)
            {
                _referenceNumber = child.Value;
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Maps the four known severity codes exactly and case-sensitively; for example, WARN
        /// becomes Warning. Any other text, including an empty element, throws
        /// NotSupportedException.
        /// </summary>
        private ErrorSeverity GetSeverity(string severity)
        {
            switch (severity)
            {
                case "FATAL":
                    return ErrorSeverity.Fatal;
                case "INFO":
                    return ErrorSeverity.Info;
                case "VALIDATE":
                    return ErrorSeverity.Validate;
                case "WARN":
                    return ErrorSeverity.Warning;
                default:
                    throw new NotSupportedException();
            }
        }
        #endregion
    }
}
