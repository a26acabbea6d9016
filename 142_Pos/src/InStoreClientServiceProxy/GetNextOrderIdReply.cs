/*
 * Reply message carrying a 64-bit long result, serialized with the matching Int64 read and write
 * calls so the width agrees on both sides.
 */
using Syrator.Foundation;
using Pos.InStoreClientService.Message;

namespace Pos.InStoreClientServiceProxy
{
    public class GetNextOrderIdReply : ISerialize
    {
        public long _requestResult;

        public GetNextOrderIdReply () {}

        public GetNextOrderIdReply (long requestResult)
        {
            _requestResult = requestResult;
        }

        void ISerialize.Read (IReader reader)
        {
            _requestResult = reader.ReadInt64();
        }

        void ISerialize.Write (IWriter writer)
        {
            writer.WriteInt64(_requestResult);
        }
    }
}
