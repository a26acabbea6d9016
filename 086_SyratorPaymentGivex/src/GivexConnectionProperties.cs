/*
 * Holds Givex credentials and server addresses, built from a caller's list or, during JSON
 * deserialization, from two separate address values.
 */
using Syrator.Credit;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Syrator.Payment.Givex
{
    public class GivexConnectionProperties : ConnectionProperties
    {
        private readonly List<string> _addresses;
        public List<string> Addresses { get { return _addresses; } }

        public string Password { get; set; }
        public string Token { get; set; }
        public string UserId { get; set; }

        public GivexConnectionProperties(string userId, string password, string token, List<string> addresses)
        {
            // Stores the caller's list itself, so later changes to it show here.
            _addresses = addresses;
            Password = password;
            Token = token;
            UserId = userId;
        }

        /// <summary>
        /// Json.NET uses this constructor; it leaves the credentials unset.
        /// </summary>
        [JsonConstructor]
        public GivexConnectionProperties(string address1, string address2)
        {
            _addresses = new List<string>();

            // Null or empty values are skipped, so the list holds zero to two addresses, address1
            // first.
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
