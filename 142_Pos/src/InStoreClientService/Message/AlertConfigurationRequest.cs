/*
 * Request whose only data is the inherited LocationId, set by its JSON constructor; with no Read
 * or Write override, binary transfer covers RequestBase fields alone.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.Security;
using Pos.State.Data;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class AlertConfigurationRequest : RequestBase
    {
        [JsonConstructor]
        public AlertConfigurationRequest(Guid locationId)
        {
            LocationId = locationId;
        }
    }
}
