/*
 * Response body shape: free-form JSON data, a message and an optional result code.
 */
using Newtonsoft.Json.Linq;

namespace InStoreFrontendService.Client
{
    public class WebServiceResponseEnvelope
    {
        public JToken Data { get; set; }

        public string Message { get; set; }

        public int? ResultCode { get; set; }
    }
}
