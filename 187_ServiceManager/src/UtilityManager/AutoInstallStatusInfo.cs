/*
 * Holds the text fields of one auto-install status record: device serial, terminal id,
 * authentication mode, software and OS versions, store, merchant and zip identity, and a response
 * code with its text. Every property is a string that starts as null until it is assigned.
 */
namespace ServiceManager.UtilityManager
{
    public class AutoInstallStatusInfo
    {

        public string SERIAL_NUMBER { get; set; }

        public string TERMINAL_ID { get; set; }

        public string AUTHENTICATION_MODE { get; set; }

        public string DEVICE_SOFTWARE_VERSION { get; set; }

        public string OS_VERSION { get; set; }

        public string RESPONSE_CODE { get; set; }

        public string RESPONSE_TEXT { get; set; }

        public string STORE_ID { get; set; }

        public string MERCHANT_ID { get; set; }

        public string ZIP_CODE { get; set; }

        public string INDICATOR { get; set; }

        public string JParam { get; set; }

        public string ADDITIONALINFO { get; set; }
    }
}
