/*
 * Reply message wrapping a LocationSettings result, which is serialized with the Null variants of
 * the object read and write calls.
 */
using Syrator.Foundation;
using Pos.InStoreClientService.Message;
using Pos.Settings;

namespace Pos.InStoreClientServiceProxy
{
    public class GetLocationSettingsReply : ISerialize
    {
        /// <summary>
        /// The SerializeNull marking matches the Null object calls below, and both methods must use
        /// the same form to stay compatible.
        /// </summary>
        [SerializeNull()]
        public LocationSettings _requestResult;

        public GetLocationSettingsReply () {}

        public GetLocationSettingsReply (LocationSettings requestResult)
        {
            _requestResult = requestResult;
        }

        void ISerialize.Read (IReader reader)
        {
            _requestResult = reader.ReadObjectNull<LocationSettings> ();
        }

        void ISerialize.Write (IWriter writer)
        {
            writer.WriteObjectNull(_requestResult);
        }
    }
}
