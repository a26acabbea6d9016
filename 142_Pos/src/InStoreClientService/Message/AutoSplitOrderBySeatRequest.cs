/*
 * Request to split a party's order by seat, holding a long-keyed map with an IdList per key. After
 * the base fields, the binary form is PartyId as int64, the entry count as int32, then each key as
 * int64 followed by its IdList object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class AutoSplitOrderBySeatRequest : RequestBase
    {
        public long PartyId { get; private set; }
        public Dictionary<long, IdList> OrderItemIdList { get; private set; }

        public AutoSplitOrderBySeatRequest()
        {
        }

        [JsonConstructor]
        public AutoSplitOrderBySeatRequest(long partyId, Dictionary<long,IdList> orderItemIdList)
        {
            PartyId = partyId;
            OrderItemIdList = orderItemIdList;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            PartyId = reader.ReadInt64();

            // Read trusts the count prefix: a count of 2 means two key/IdList pairs follow. A
            // repeated key in the stream makes Dictionary.Add throw.
            var nItems = reader.ReadInt32();
            OrderItemIdList = new Dictionary<long,IdList>();

            for (var i = 0; i < nItems; i++)
            {
                var newKey = reader.ReadInt64();
                var newValue = reader.ReadObject<IdList>();
                OrderItemIdList.Add(newKey, newValue);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64(PartyId);

            // Write needs OrderItemIdList to be non-null; pairs go out in the dictionary's
            // enumeration order.
            writer.WriteInt32(OrderItemIdList.Count);

            foreach (var idToIdListPair in OrderItemIdList)
            {
                writer.WriteInt64(idToIdListPair.Key);
                writer.WriteObject(idToIdListPair.Value);
            }
        }
    }
}
