using System;
using Newtonsoft.Json;

namespace Pos.Loyalty.Givex.Request
{
    /// <summary>
    /// One JSON-RPC call to Givex: the method, the transaction id it answers under, and the
    /// credentials and card every call carries.
    /// </summary>
    public abstract class GivexLoyaltyRequest
    {
        protected GivexLoyaltyRequest(string userId, string password, string givexNumber)
        {
            UserId = userId;
            Password = password;
            GivexNumber = givexNumber;
            TransactionId = Guid.NewGuid().ToString("N");
        }

        [JsonProperty("jsonrpc", Order = -4)]
        public string JsonRpc => "2.0";

        [JsonProperty("method", Order = -3)]
        public abstract string Method { get; }

        [JsonProperty("id", Order = -2)]
        public string TransactionId { get; set; }

        public string UserId { get; }

        public string Password { get; }

        public string GivexNumber { get; }
    }
}
