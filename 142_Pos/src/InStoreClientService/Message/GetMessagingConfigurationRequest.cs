using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Request for the location's messaging configuration.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetMessagingConfigurationRequest : RequestBase
    {
        public GetMessagingConfigurationRequest()
        {
        }
    }
}
