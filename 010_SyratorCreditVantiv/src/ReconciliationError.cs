/*
 * Parses a reconciliation error by fixed offsets into trace data, error text, a response code and
 * a working key, keeping padding untrimmed. It needs at least 67 characters.
 */
using Syrator.Payment.Vantiv;

namespace Syrator.Credit.Vantiv
{
    public class ReconciliationError : ResponseBase
    {
        public string ErrorText { get; set; }

        public string ResponseCode { get; set; }

        public string TraceData1 { get; set; }

        public string WorkingKey { get; set; }

        public ReconciliationError(string response)
        {
            MessageTypeIdentifier = response.Substring(0, 4);
            BitMapType = response.Substring(4, 2);
            SystemTraceAuditNumber = response.Substring(6, 6);
            TraceData1 = response.Substring(12, 16);
            // The error text occupies 20 characters from offset 28, and the 3-character response
            // code follows at 48.
            ErrorText = response.Substring(28, 20);
            ResponseCode = response.Substring(48, 3);
            WorkingKey = response.Substring(51, 16);
        }
    }
}
