/*
 * Fetches a sound by id and maps the contract Sound to the POS Sound. A failed 404 returns a reply
 * holding null, so callers test for a null sound instead of catching; other outcomes go to the
 * base handling.
 */
namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    using Syrator.InStoreFrontendService.Contracts.Media;
    using Client;
    using Pos.InStoreClientService.Message;
    using Pos.InStoreClientServiceProxy;
    using RestSharp;

    public class GetSoundHandler : TerminalRequestHandler<GetSoundRequest, GetSoundReply>
    {
        public GetSoundHandler(TerminalRequestHandlerArgs<GetSoundRequest> args) : base(args, Method.GET) { }

        protected override string GetResource()
        {
            return GetLocationResource($"media/sounds/{Request.SoundId}");
        }

        protected override GetSoundReply GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);
            // Data is converted to the contract type before Mapper builds the POS sound.
            Sound sound = ResponseEnvelope.Data.ToObject<Sound>();
            return new GetSoundReply(Mapper.Map<Pos.Sound>(sound));
        }

        protected override GetSoundReply ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            if (!isSuccessResult && restResponse.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                return new GetSoundReply(null);
            }

            return base.ProcessResponse(restResponse, isSuccessResult);
        }
    }
}
