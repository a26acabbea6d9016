/*
 * Request message giving a group GUID and an int promotion id, serialized as a GUID followed by an
 * Int32.
 */
using System;
using Syrator.Foundation;
using Pos.InStoreClientService.Message;

namespace Pos.InStoreClientServiceProxy
{
    public class GetSingleUsePromotionCodesRequest : ISerialize
    {
        public Guid _groupId;
        public int _singleUsePromotionId;

        public GetSingleUsePromotionCodesRequest () {}

        public GetSingleUsePromotionCodesRequest (Guid groupId, int singleUsePromotionId)
        {
            _groupId = groupId;
            _singleUsePromotionId = singleUsePromotionId;
        }

        /// <summary>
        /// Read takes the fields in the same GUID-then-Int32 order that Write emits them;
        /// reordering either method alone would misalign the stream.
        /// </summary>
        void ISerialize.Read (IReader reader)
        {
            _groupId = reader.ReadGuid();
            _singleUsePromotionId = reader.ReadInt32();
        }

        void ISerialize.Write (IWriter writer)
        {
            writer.WriteGuid(_groupId);
            writer.WriteInt32(_singleUsePromotionId);
        }
    }
}
