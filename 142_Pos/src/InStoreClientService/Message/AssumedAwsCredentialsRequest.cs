/*
 * Request whose only data is the inherited LocationId, set by the JSON constructor; it adds no
 * fields and no Read or Write override.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.Data;
using Pos.Security;
using Pos.InStoreClientService.Data;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class AssumedAwsCredentialsRequest : RequestBase
    {
        [JsonConstructor]
        public AssumedAwsCredentialsRequest(Guid locationId)
        {
            LocationId = locationId;
        }
    }
}
