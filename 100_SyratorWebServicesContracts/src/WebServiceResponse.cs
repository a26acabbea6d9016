using Newtonsoft.Json;

namespace Syrator.WebServices.Contracts
{
    /// <summary>
    /// A class for containing data in a web service response.
    /// </summary>
    public class WebServiceResponse
    {
        /// <summary>
        /// Gets or sets the data in the response.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public object Data { get; set; }

        /// <summary>
        /// Gets or sets the result code.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public int? ResultCode { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Message { get; set; }
    }
}
