/*
 * Reply message carrying a 16-bit short result, written and read with the Int16 calls.
 */
using Syrator.Foundation;
using Pos.InStoreClientService.Message;

namespace Pos.InStoreClientServiceProxy
{
    public class GetNextMerchantAccountTransactionNumberReply : ISerialize
    {
        public short _requestResult;

        public GetNextMerchantAccountTransactionNumberReply () {}

        public GetNextMerchantAccountTransactionNumberReply (short requestResult)
        {
            _requestResult = requestResult;
        }

        /// <summary>
        /// The read must use the same Int16 width that Write uses, or the two sides would disagree
        /// on the field's size.
        /// </summary>
        void ISerialize.Read (IReader reader)
        {
            _requestResult = reader.ReadInt16();
        }

        void ISerialize.Write (IWriter writer)
        {
            writer.WriteInt16(_requestResult);
        }
    }
}
