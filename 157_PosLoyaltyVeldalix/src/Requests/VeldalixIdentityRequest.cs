/*
 * Request body for identifying a customer: an identifier, the POS vendor, service mode, channel
 * and the user's date and time.
 */
namespace Pos.Loyalty.VELDALIX.Requests
{
    using System;
    using Newtonsoft.Json;
    using VELDALIX.Entities;

    public class VeldalixIdentityRequest
    {
        [JsonProperty("channel")]
        public string Channel { get; set; }

        [JsonProperty("identifier")]
        public string Identifier { get; set; }

        [JsonProperty("posVendor")]
        public PosVendor PosVendor { get; set; }

        [JsonProperty("serviceMode")]
        public string ServiceMode { get; set; }

        [JsonProperty("userDateTime")]
        public DateTimeOffset UserDateTime { get; set; }

        public VeldalixIdentityRequest() { }

        public VeldalixIdentityRequest(string identifier, PosVendor posVendor, string serviceMode, string channel, DateTime userDateTime)
        {
            Identifier = identifier;       
            PosVendor = posVendor;
            ServiceMode = serviceMode;
            Channel = channel;
            // The DateTime converts implicitly to DateTimeOffset; a Local or Unspecified kind
            // takes the machine's local offset, a Utc kind offset zero.
            UserDateTime = userDateTime;
        }
    }
}
