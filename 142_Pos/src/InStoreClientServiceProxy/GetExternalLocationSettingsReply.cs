/*
 * Reply message wrapping an ExternalLocationSettings result, which both directions handle through
 * the Null variants of the object serialization calls.
 */
using Syrator.Foundation;
using Pos.InStoreClientService.Message;
using Pos.Settings;

namespace Pos.InStoreClientServiceProxy
{
    public class GetExternalLocationSettingsReply : ISerialize
    {
        /// <summary>
        /// The SerializeNull marking goes with the Null read and write calls below, and both sides
        /// must keep using the Null forms to stay compatible.
        /// </summary>
        [SerializeNull()]
        public ExternalLocationSettings _requestResult;

        public GetExternalLocationSettingsReply () {}

        public GetExternalLocationSettingsReply (ExternalLocationSettings requestResult)
        {
            _requestResult = requestResult;
        }

        void ISerialize.Read (IReader reader)
        {
            _requestResult = reader.ReadObjectNull<ExternalLocationSettings> ();
        }

        void ISerialize.Write (IWriter writer)
        {
            writer.WriteObjectNull(_requestResult);
        }
    }
}
