/*
 * Holds a static identity and network configuration as strings: POS, clerk and CCT identifiers,
 * the CCT IP with DNS, gateway and subnet addresses, plus a status, an auto-installation status
 * and a configuration type.
 */
namespace ServiceManager.UtilityManager
{
    public class ClStaticBELTETRAConfiguration
    {
        public string POSID { get; set; }

        public string ADSDKSpecVer { get; set; }

        public string ClerkID { get; set; }

        public string CCTID { get; set; }

        public string CCTIP { get; set; }

        public string DNS1Address { get; set; }

        public string DNS2Address { get; set; }

        public string GatewayAddress { get; set; }

        public string SubnetMaskAddress { get; set; }

        public string Status { get; set; }

        public string AutoInstallationStatus { get; set; }

        public string ConfigurationType { get; set; }
    }
}
