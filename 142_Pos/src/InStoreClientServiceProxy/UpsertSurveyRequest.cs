/*
 * Request message giving a group GUID and a SurveyResponse, serialized as the GUID followed by the
 * object.
 */
using System;
using Syrator.Foundation;
using Pos.InStoreClientService.Message;

namespace Pos.InStoreClientServiceProxy
{
    public class UpsertSurveyRequest : ISerialize
    {
        public Guid _groupId;
        public SurveyResponse _surveyResponse;

        public UpsertSurveyRequest() { }

        public UpsertSurveyRequest(Guid groupId, SurveyResponse surveyResponse)
        {
            _groupId = groupId;
            _surveyResponse = surveyResponse;
        }

        void ISerialize.Read(IReader reader)
        {
            _groupId = reader.ReadGuid();
            // The plain ReadObject and WriteObject are used here, unlike the Null variants in the
            // reply classes, so both sides must keep the same non-Null form.
            _surveyResponse = reader.ReadObject<SurveyResponse>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteGuid(_groupId);
            writer.WriteObject(_surveyResponse);
        }
    }
}
