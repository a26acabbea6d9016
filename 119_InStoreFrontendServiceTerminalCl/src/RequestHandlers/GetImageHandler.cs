/*
 * Fetches an image by id and version and maps the contract Image to the POS Image. A failed 404
 * returns a reply holding null, and other outcomes go to the base handling.
 */
namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    using System;
    using Syrator.InStoreFrontendService.Contracts.Media;
    using Client;
    using Pos.InStoreClientService.Message;
    using Pos.InStoreClientServiceProxy;
    using RestSharp;

    public class GetImageHandler : TerminalRequestHandler<GetImageRequest, GetImageReply>
    {
        public GetImageHandler(TerminalRequestHandlerArgs<GetImageRequest> args) : base(args, Method.GET) { }

        protected override string GetResource()
        {
            // Both id and version go into the URL as their ToString text, so the same id with two
            // versions gives two distinct URLs.
            return GetLocationResource($"media/images/{Request.ImageId}?version={Request.Version}");
        }

        protected override GetImageReply GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);
            Image image = ResponseEnvelope.Data.ToObject<Image>();
            return new GetImageReply(Mapper.Map<Pos.Image>(image));
        }

        protected override GetImageReply ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            if (!isSuccessResult && restResponse.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                return new GetImageReply(null);
            }

            return base.ProcessResponse(restResponse, isSuccessResult);
        }
    }
}
