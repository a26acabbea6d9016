using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Request for the statuses of the location's terminals.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetTerminalStatusesRequest : RequestBase
    {
        public GetTerminalStatusesRequest()
        {
        }
    }
}
