using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Syrator.Credit;

namespace Syrator.Payment.Heartland
{
    /// <summary>
    /// The Portico gateway credentials: one set for card-present and one for e-commerce
    /// (card-not-present) transactions, and the gateway addresses in the order they are tried.
    /// </summary>
    public class HeartlandConnectionProperties : ConnectionProperties
    {
        public HeartlandConnectionProperties(int licenseId, int siteId, int deviceId, string username, string password,
            int eCommerceLicenseId, int eCommerceSiteId, int eCommerceDeviceId, string eCommerceUsername, string eCommercePassword,
            List<string> addresses)
        {
            LicenseId = licenseId;
            SiteId = siteId;
            DeviceId = deviceId;
            Username = username;
            Password = password;
            ECommerceLicenseId = eCommerceLicenseId;
            ECommerceSiteId = eCommerceSiteId;
            ECommerceDeviceId = eCommerceDeviceId;
            ECommerceUsername = eCommerceUsername;
            ECommercePassword = eCommercePassword;
            Addresses = addresses ?? new List<string>();
        }

        /// <summary>
        /// Json.NET builds instances through this constructor from the location's HeartlandOptions,
        /// which name the gateway addresses Address1 and Address2; empty ones are dropped.
        /// </summary>
        [JsonConstructor]
        public HeartlandConnectionProperties(int licenseId, int siteId, int deviceId, string username, string password,
            int eCommerceLicenseId, int eCommerceSiteId, int eCommerceDeviceId, string eCommerceUsername, string eCommercePassword,
            string address1, string address2)
            : this(licenseId, siteId, deviceId, username, password, eCommerceLicenseId, eCommerceSiteId, eCommerceDeviceId, eCommerceUsername,
                eCommercePassword, new[] { address1, address2 }.Where(i => !string.IsNullOrEmpty(i)).ToList())
        {
        }

        public int LicenseId { get; }
        public int SiteId { get; }
        public int DeviceId { get; }
        public string Username { get; }
        public string Password { get; }
        public int ECommerceLicenseId { get; }
        public int ECommerceSiteId { get; }
        public int ECommerceDeviceId { get; }
        public string ECommerceUsername { get; }
        public string ECommercePassword { get; }
        public List<string> Addresses { get; }
    }
}
