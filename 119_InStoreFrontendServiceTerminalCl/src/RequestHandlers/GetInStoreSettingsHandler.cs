/*
 * Posts the settings request itself as the JSON body and reads the reply without the shared
 * envelope parser. The whole response body is deserialized into a private wrapper whose data field
 * holds the GetInStoreSettingsReply. That reply is then wrapped in a Response.
 */
using InStoreFrontendService.Client.RequestHandlers;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientService.Message.Generic;
using Pos.InStoreClientService.Message.Interfaces;
using Newtonsoft.Json;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetInStoreSettingsHandler : TerminalRequestHandler<GetInStoreSettingsRequest, IResponse<GetInStoreSettingsReply>>
    {
        public GetInStoreSettingsHandler(TerminalRequestHandlerArgs<GetInStoreSettingsRequest> args) : base(args, Method.POST)
        {
        }

        protected override object GetBody()
        {
            // The request object is sent unchanged as the body, with no mapping.
            return Request;
        }

        protected override string GetResource()
        {
            return GetLocationResource("InStoreSettings");
        }

        protected override IResponse<GetInStoreSettingsReply> GetResultFromResponse(IRestResponse response)
        {
            // The raw content is deserialized directly; Json.NET matches the lower-case data field
            // to the body's data property.
            var result = JsonConvert.DeserializeObject<IntermediateGetInStoreSettingsResponse>(response.Content);
            return new Response<GetInStoreSettingsReply>(result.data);
        }

        protected override IResponse<GetInStoreSettingsReply> ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            return base.ProcessResponse(restResponse, isSuccessResult);
        }

        /// <summary>
        /// Exists only to unwrap the body's data property into the reply type.
        /// </summary>
        private class IntermediateGetInStoreSettingsResponse
        {
            public GetInStoreSettingsReply data;
        }
    }
}
