/*
 * Fields common to every DCDirect response: return code, text response, origin, command status,
 * sequence number and user trace.
 */
namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Response.Base
{
    public class DCDirectBaseResponse : BraraVoBaseRequestResponse
    {
        public string DSIXReturnCode { get; set; }
        public string TextResponse { get; set; }
        public string ResponseOrigin { get; set; }
        public string CmdStatus { get; set; }
        public string SequenceNo { get; set; }
        public string UserTrace { get; set; }
    }
}
