/*
 * Reply message wrapping a GlobalSettings result, which is serialized with the Null variants of
 * the object calls in both directions.
 */
using Syrator.Foundation;
using Pos.InStoreClientService.Message;
using Pos.Global.Settings;

namespace Pos.InStoreClientServiceProxy
{
    public class GetGlobalSettingsReply : ISerialize
    {
        /// <summary>
        /// Marked SerializeNull to match the ReadObjectNull and WriteObjectNull calls, so Read and
        /// Write must both keep the Null forms.
        /// </summary>
        [SerializeNull()]
        public GlobalSettings _requestResult;

        public GetGlobalSettingsReply () {}

        public GetGlobalSettingsReply (GlobalSettings requestResult)
        {
            _requestResult = requestResult;
        }

        void ISerialize.Read (IReader reader)
        {
            _requestResult = reader.ReadObjectNull<GlobalSettings> ();
        }

        void ISerialize.Write (IWriter writer)
        {
            writer.WriteObjectNull(_requestResult);
        }
    }
}
