using System.Collections.Generic;

namespace Syrator.Credit.GlobalPayments
{
    /// <summary>
    /// Carries both credential pairs and the endpoint list, so the merchant account type of each
    /// call can choose its credentials at request time.
    /// </summary>
    public class GlobalPaymentsConnectionProperties : ConnectionProperties
    {
        private readonly List<string> _addresses;

        private readonly ConnectionType _type;

        public string ECommerceUsername { get; set; }

        public string ECommercePassword { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public ConnectionType ConnectionType => _type;

        /// <summary>
        /// The failover logic reads index 0 as the primary endpoint and index 1 as the secondary,
        /// so the list needs at least two entries before a failover can happen.
        /// </summary>
        public List<string> Addresses => _addresses;

        /// <summary>
        /// Creates a new instance of the <see cref="GlobalPaymentsConnectionProperties"/> class.
        /// </summary>
        /// <param name="username">Username for GlobalPayments Web Service Connection</param>
        /// <param name="password">Password for GlobalPayments Web Service Connection</param>
        /// <param name="eCommerceUsername">E-commerce username for GlobalPayments Web Service Connection</param>
        /// <param name="eCommercePassword">E-commerce password for GlobalPayments Web Service Connection</param>
        public GlobalPaymentsConnectionProperties(string username, string password, string eCommerceUsername,
            string eCommercePassword, List<string> addresses)
        {
            ECommerceUsername = eCommerceUsername;
            ECommercePassword = eCommercePassword;
            Username = username;
            Password = password;
            // Always a web service connection, whatever arguments are passed.
            _type = ConnectionType.WebService;
            _addresses = addresses;
        }
    }
}
