using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Request to end the terminal's session with the in-store service.
    /// </summary>
    [XmlSerializeIgnore]
    public class EndSessionRequest : RequestBase
    {
        public EndSessionRequest()
        {
        }
    }
}
