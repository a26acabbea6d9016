/*
 * Maps request kinds to two-digit string identifiers. As strings, leading zeros such as "01" are
 * kept, which an integer would drop.
 */
namespace UtilityManager
{
    public static class BeltetraRequestType
    {
        public const string HostTransRequest = "01";
        public const string RegistrationRequest = "02";
        public const string GetDummyTemplateParametersRequest = "03";
        public const string GetLiveTemplateParametersRequest = "04";
        public const string ConfirmUpgradeEventStatusRequest = "05";
        public const string KeyExchangeRequest = "06";
        public const string GetAutoDownloadDetailsRequest = "07";
        /// <summary>
        /// Numbering jumps from 07 to 15 here.
        /// </summary>
        public const string HostDeRegistrationRequest = "15";
    }
}
