/*
 * Holds one setup record as public auto-properties with no logic or validation; every value except
 * the two limits is a string.
 */
using System;

namespace ServiceProvider.HostApiManager
{
    public class TidSetup
    {
        /// <summary>
        /// As a string, no date format is enforced; ModifyDate is likewise unparsed.
        /// </summary>
        public string DateTime { get; set; }
        public string TID { get; set; }
        public string MID { get; set; }
        public string SID { get; set; }
        public string ZipCode { get; set; }
        public string TIDType { get; set; }
        /// <summary>
        /// Flag-like values here and in OfflineAllowed, RSAStatus and SMAllowed accept any text, so
        /// callers decide what counts as true.
        /// </summary>
        public string IsPaymentTID { get; set; }
        public string OfflineAllowed { get; set; }
        public string SerialID { get; set; }
        public string SeedKey { get; set; }
        public string RSA_Key { get; set; }
        /// <summary>
        /// Stays 0, and TransAmountLimit 0.0, if never set; negative values are not rejected.
        /// </summary>
        public int TransCountLimit { get; set; }
        public double TransAmountLimit { get; set; }
        public string ModifyDate { get; set; }
        public string RSAStatus { get; set; }
        public string SMAllowed { get; set; }
        public string SMDeviceCode { get; set; }
        /// <summary>
        /// Ports are strings, so numeric range is not checked.
        /// </summary>
        public string HostPort { get; set; }
        public string SourcePort { get; set; }
        public string CurrentApplicationVersion { get; set; }
        public string MacAddress { get; set; }
        public string ApplicationName { get; set; }
        public string OSVersion { get; set; }
        public string ConnectionType { get; set; }

    }
}
