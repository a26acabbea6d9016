/*
 * Status fields shared by every reply. The attributes map RestSharp deserialization onto
 * upper-case JSON names, for example CUSTOM_MESSAGE into CustomMessage.
 */
using RestSharp.Deserializers;

namespace Pos.SingleUsePromotions.Beanstalk.Models
{
    class RequestResponse
    {
        [DeserializeAs(Name = "CUSTOM_MESSAGE")]
        public string CustomMessage { get; set; }

        [DeserializeAs(Name = "ERROR")]
        public string Error { get; set; }

        [DeserializeAs(Name = "SUCCESS")]
        public string Success { get; set; }

        [DeserializeAs(Name = "WARN")]
        public string Warning { get; set; }
    }
}
