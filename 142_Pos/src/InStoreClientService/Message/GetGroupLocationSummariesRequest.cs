/*
 * Asks for summaries of one group, identified by Guid, with a flag that chooses whether sales data
 * is included. Both values have private setters and are set by the JSON constructor or Read. After
 * the RequestBase fields the Guid is written before the boolean, and Read must consume them in
 * that order.
 */
using Newtonsoft.Json;
namespace Pos.InStoreClientService.Message
{
    using System;
    using Syrator.Foundation;

    [XmlSerializeIgnore]
    public class GetGroupLocationSummariesRequest : RequestBase
    {
        public Guid GroupId { get; private set; }

        public bool IncludeSalesData { get; private set; }

        public GetGroupLocationSummariesRequest()
        {
        }

        [JsonConstructor]
        public GetGroupLocationSummariesRequest(Guid groupId, bool includeSalesData)
        {
            GroupId = groupId;
            IncludeSalesData = includeSalesData;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            GroupId = reader.ReadGuid();
            IncludeSalesData = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteGuid(GroupId);
            writer.WriteBoolean(IncludeSalesData);
        }
    }
}
