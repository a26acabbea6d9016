/*
 * Reply message wrapping an Image result, which is exposed as an auto-property rather than a
 * public field and serialized through the Null object calls.
 */
using Syrator.Foundation;
using Pos.InStoreClientService.Message;

namespace Pos.InStoreClientServiceProxy
{
    public class GetImageReply : ISerialize
    {
        [SerializeNull()]
        public Image RequestResult { get; set; }

        public GetImageReply () {}

        public GetImageReply (Image requestResult)
        {
            RequestResult = requestResult;
        }

        void ISerialize.Read (IReader reader)
        {
            RequestResult = reader.ReadObjectNull<Image> ();
        }

        void ISerialize.Write (IWriter writer)
        {
            writer.WriteObjectNull(RequestResult);
        }
    }
}
