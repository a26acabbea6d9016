/*
 * Holds two credential pairs and an ordered list of service addresses, where index 0 is the first
 * endpoint tried and index 1 the failover target. The list is returned by reference, and the first
 * constructor keeps the caller's list object.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Syrator.Credit.Hypercom
{
    public class HypercomConnectionProperties : ConnectionProperties
    {
        public string ECommerceUsername { get; set; }
        public string ECommercePassword { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public ConnectionType ConnectionType => _type;
        private readonly List<string> _addresses;
        public List<string> Addresses => _addresses;
        private readonly ConnectionType _type;

        public HypercomConnectionProperties(string username, string password, string eCommerceUsername,
            string eCommercePassword, List<string> addresses)
        {
            ECommerceUsername = eCommerceUsername;
            ECommercePassword = eCommercePassword;
            Username = username;
            Password = password;
            _type = ConnectionType.WebService;
            _addresses = addresses;
        }
        
        /// <summary>
        /// Used by JSON deserialization; credentials then arrive through the setters. Empty
        /// addresses are skipped, so if only address2 is given it becomes index 0, and failover
        /// validation will then reject the one-entry list.
        /// </summary>
        [JsonConstructor]        
        public HypercomConnectionProperties(string address1, string address2)
        {
            _type = ConnectionType.WebService;
            _addresses = new List<string>();
            if (!string.IsNullOrEmpty(address1))
            {
                _addresses.Add(address1);
            }
            if (!string.IsNullOrEmpty(address2))
            {
                _addresses.Add(address2);
            }
        }
    }
}
