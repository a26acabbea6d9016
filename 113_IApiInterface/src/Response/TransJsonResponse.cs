/*
 * JSON envelope whose "TransResponse" key holds the transaction result and whose "AdditionalInfo"
 * key holds the base class's extra-information object.
 */
using Newtonsoft.Json;
using UtilityManager;
namespace IApiInterface.Response
{
    public class TransJsonResponse : BeltetraJsonResponseBase
    {
        [JsonProperty("TransResponse")]
        public TransResponse TransResponse { get; set; }

        [JsonProperty("AdditionalInfo")]
        public BeltetraJsonResponseBase.AdditionalInfo AdditionalInfo { get; set; }
    }
}
