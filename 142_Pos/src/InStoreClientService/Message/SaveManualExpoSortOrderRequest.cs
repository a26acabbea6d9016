/*
 * Request holding order ids in a manually chosen expo sort order, where list position is the order
 * and the binary form keeps it. After the base fields, Write sends an int32 count and then each id
 * as int64 in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class SaveManualExpoSortOrderRequest : RequestBase
    {
        public List<long> ManuallySortedOrderIds { get; set; }

        public SaveManualExpoSortOrderRequest()
        {
        }

        [JsonConstructor]
        public SaveManualExpoSortOrderRequest(List<long> manuallySortedOrderIds)
        {
            ManuallySortedOrderIds = manuallySortedOrderIds;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The count presizes the list; count 3 followed by ids 12, 7, 30 rebuilds [12, 7, 30]
            // in that order.
            var count = reader.ReadInt32();
            ManuallySortedOrderIds = new List<long>(count);
            for (var i = 0; i < count; ++i)
            {
                var manSortid = reader.ReadInt64();
                ManuallySortedOrderIds.Add(manSortid);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(ManuallySortedOrderIds.Count);
            foreach (var orderId in ManuallySortedOrderIds)
            {
                writer.WriteInt64(orderId);
            }
        }
    }
}
