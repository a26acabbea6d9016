/*
 * Framing characters and string keys shared by the Elavon code: EOL is carriage return plus line
 * feed, EOM the character with code 4, and FIELD_DELIMITER a comma.
 */
namespace Syrator.Hardware.PaymentDevice.Elavon
{
    public static class ElavonConstants
    {
        public const string EOL = "\r\n";
        public const char EOM = '\x04';
        public const string FAILED_TRANSACTION_REFERENCE = "FAILED_TRANSACTION_REFERENCE";
        public const string EXISTING_INQUIRY = "EXISTING_INQUIRY";
        public const string SAF_TOKEN = "SAF_TOKEN";
        public const char FIELD_DELIMITER = ',';
    }
}
