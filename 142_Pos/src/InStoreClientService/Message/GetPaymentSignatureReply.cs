/*
 * Holds an optional payment signature as a reply. Read and Write use the null-aware object calls,
 * so a reply with no signature is read back as null.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.Historical;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Message to read or write a payment signature.
    /// </summary>
    public class GetPaymentSignatureReply : ISerialize
    {
        [SerializeNull]
        public OrderPaymentSignature Signature { get; set; }

        void ISerialize.Read(IReader reader)
        {
            Signature = reader.ReadObjectNull<OrderPaymentSignature>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObjectNull(Signature);
        }

        public GetPaymentSignatureReply()
        {
        }
    }
}
