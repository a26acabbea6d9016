/*
 * Reply message whose result is a single GUID, serialized with the GUID calls; the parameterless
 * constructor gives Read an instance to populate.
 */
using System;
using Syrator.Foundation;
using Pos.InStoreClientService.Message;

namespace Pos.InStoreClientServiceProxy
{
    public class UpsertSurveyReply : ISerialize
    {
        public Guid _requestResult;

        public UpsertSurveyReply() { }

        public UpsertSurveyReply(Guid requestResult)
        {
            _requestResult = requestResult;
        }

        void ISerialize.Read(IReader reader)
        {
            _requestResult = reader.ReadGuid();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteGuid(_requestResult);
        }
    }
}
