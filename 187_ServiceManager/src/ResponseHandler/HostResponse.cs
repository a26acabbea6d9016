/*
 * Holds one host response as settable properties with no logic of its own.
 */
namespace ServiceManager.ResponseHandler
{
    public class HostResponse
    {
        /// <summary>
        /// A public field rather than a property; it starts true while every string property starts
        /// null.
        /// </summary>
        public bool responseStatus = true;
        public string encryptionFlag { get; set; }
        public string formFactorId { get; set; }
        public string response { get; set; }
        public string responseCode { get; set; }
        public string txnDateTime { get; set; }
        public  bool flgAESDK_DEC_FAILED { get; set; }
        public string formFactorInstallation { get; set; }
    }
}
