/*
 * Request message identifying an order by a location GUID and a 64-bit order id, serialized GUID
 * first.
 */
using System;
using Syrator.Foundation;
using Pos.InStoreClientService.Message;

namespace Pos.InStoreClientServiceProxy
{
    public class GetOrderBumpDetailsRequest : ISerialize
    {
        public Guid _locationId;
        public long _orderId;

        public GetOrderBumpDetailsRequest () {}

        public GetOrderBumpDetailsRequest (Guid locationId, long orderId)
        {
            _locationId = locationId;
            _orderId = orderId;
        }

        /// <summary>
        /// The GUID is read before the Int64, mirroring Write; changing the order on one side only
        /// would misread both fields.
        /// </summary>
        void ISerialize.Read (IReader reader)
        {
            _locationId = reader.ReadGuid();
            _orderId = reader.ReadInt64();
        }

        void ISerialize.Write (IWriter writer)
        {
            writer.WriteGuid(_locationId);
            writer.WriteInt64(_orderId);
        }
    }
}
