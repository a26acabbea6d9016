/*
 * Holds one host request as settable string properties with no logic or validation; every value
 * starts null.
 */
namespace ServiceManager.ResponseHandler
{
    public class HostRequest
    {
        public string encryptionFlag { get; set; }
        public string formFactorId { get; set; }
        public string txnDateTime { get; set; }
        public string payload { get; set; }
        public string methodName { get; set; }
        public string formFactorInstallation { get; set; }

    }
}
