/*
 * Reply message wrapping a Sound result as an auto-property, which is carried by ReadObjectNull
 * and WriteObjectNull.
 */
using Syrator.Foundation;
using Pos.InStoreClientService.Message;

namespace Pos.InStoreClientServiceProxy
{
    public class GetSoundReply : ISerialize
    {
        /// <summary>
        /// Marked SerializeNull to match the Null object calls in Read and Write.
        /// </summary>
        [SerializeNull()]
        public Sound RequestResult { get; set; }

        public GetSoundReply () {}

        public GetSoundReply (Sound requestResult)
        {
            RequestResult = requestResult;
        }

        void ISerialize.Read (IReader reader)
        {
            RequestResult = reader.ReadObjectNull<Sound> ();
        }

        void ISerialize.Write (IWriter writer)
        {
            writer.WriteObjectNull(RequestResult);
        }
    }
}
