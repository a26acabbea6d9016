/*
 * Gives hardware clients shared logging helpers over an optional logger. The error and XML
 * variants append the current stack trace, and every helper writes nothing when no logger was
 * supplied.
 */
using System;
using System.Text;
using System.Xml.Linq;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.PaymentDevice.Core
{
    public abstract class PaymentDeviceHardwareClient
    {
        private readonly ILogger _logger;
        protected readonly string NL = Environment.NewLine;

        public PaymentDeviceHardwareClient(ILogger logger)
        {
            _logger = logger;
        }

        protected void LogInformation(XDocument document)
        {
            if (document == null)
            {
                return;
            }

            // Logs the XML followed by the stack trace at Information level; a null document is
            // skipped.
            var sb = new StringBuilder();
            sb.AppendLine(document.ToString());
            sb.AppendLine(Environment.StackTrace);
            this.LogInformation(sb.ToString());
        }

        protected void LogInformation(string message)
        {
            _logger?.LogInformation(message);
        }

        protected void LogDiagnostic(string message)
        {
            _logger?.LogDebug(message);
        }

        protected void LogError(string message)
        {
            var result = message + NL + "Stack trace:" + NL + Environment.StackTrace;
            _logger?.LogError(result);
        }
    }
}
