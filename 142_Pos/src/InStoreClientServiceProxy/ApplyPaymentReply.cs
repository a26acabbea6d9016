/*
 * Reply message with one int request result that is serialized as a single Int32; the empty
 * constructor lets Read populate a fresh instance.
 */
using Syrator.Foundation;
using Pos.InStoreClientService.Message;

namespace Pos.InStoreClientServiceProxy
{
    public class ApplyPaymentReply : ISerialize
    {
        public int _requestResult;

        public ApplyPaymentReply () {}

        public ApplyPaymentReply (int requestResult)
        {
            _requestResult = requestResult;
        }

        void ISerialize.Read (IReader reader)
        {
            _requestResult = reader.ReadInt32();
        }

        void ISerialize.Write (IWriter writer)
        {
            writer.WriteInt32(_requestResult);
        }
    }
}
