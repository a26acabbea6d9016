/*
 * Tracks one outstanding request: the text sent, the response received and the one expected, what
 * is awaited, a thread id, the send time kept as text, a NAK counter and a timeout.
 */
namespace ServiceManager.UtilityManager
{
    public class ClBELTETRAState
    {
        public ClBELTETRAState()
        {
            InNakCounter = 0;
        }

        public string StrRequest { get; set; }

        public string StrResponse { get; set; }

        public string StrExpectedResponse { get; set; }

        public string StrWaitingFor { get; set; }

        public string StrThreadID { get; set; }

        public string DtRequestSendTime { get; set; }

        public int InNakCounter { get; set; }

        public int InTimeout { get; set; }
    }
}
