/*
 * String constants: a configuration file name with its extension, plus a client-port element name
 * and two further key names.
 */
namespace Syrator.Hardware.PaymentDevice.Core.Constants
{
    public class ConfigurationConstants
    {
        public const string ConfigurationFileNameAndExtension = "TelbedorEnterpriseSDK.config";
        public const string ClientPortElementName = "CLIENTPORTNO";
        public const string DisableFlag = "DisableFlag";
        public const string FiPay = "FiPay";
    }
}
