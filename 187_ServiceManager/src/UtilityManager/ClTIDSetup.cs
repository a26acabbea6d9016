/*
 * Describes one terminal's setup record: identifiers, key material, transaction limits, host and
 * source ports, and the machine's application, OS and connection details.
 */
using System;

namespace ServiceManager.UtilityManager
{
    public class ClTIDSetup
    {
        public string DateTime { get; set; }
        
        public string TID { get; set; }
        
        public string MID { get; set; }
        
        public string SID { get; set; }
        
        public string ZipCode { get; set; }

        public string TIDType { get; set; }

        public string IsPaymentTID { get; set; }

        public string OfflineAllowed { get; set; }

        public string SerialID { get; set; }


        public string SeedKey { get; set; }


        public string RSA_Key { get; set; }


        /// <summary>
        /// Typed as Int32 rather than string, so an unset limit reads as 0 instead of null, and
        /// callers cannot tell an unset limit from an explicit zero.
        /// </summary>
        public Int32 TransCountLimit { get; set; }


        /// <summary>
        /// Also reads 0 when unset, and is held as a double, unlike the string fields around it.
        /// </summary>
        public double TransAmountLimit { get; set; }

        public string ModifyDate { get; set; }


        public string RSAStatus { get; set; }

        public string SMAllowed { get; set; }

        public string SMDeviceCode { get; set; }

        public string HostPort { get; set; }

        public string SourcePort { get; set; }

        public string CurrentApplicationVersion { get; set; }



        public string MacAddress { get; set; }

        public string ApplicationName { get; set; }

        public string OSVersion { get; set; }

        public string ConnectionType { get; set; }

        public string MachineName { get; set; }


        public string MachineID { get; set; }
    }
}
