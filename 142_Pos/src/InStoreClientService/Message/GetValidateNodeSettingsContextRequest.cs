/*
 * Requests the node settings validation context. Read and Write only delegate to the base request
 * and add no fields.
 */
using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    public class GetValidateNodeSettingsContextRequest : RequestBase
    {
        public GetValidateNodeSettingsContextRequest()
        {
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
        }
    }
}
