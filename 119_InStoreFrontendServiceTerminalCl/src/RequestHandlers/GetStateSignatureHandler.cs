/*
 * Fetches the location's state signature with a GET to state/signature and maps the contract to a
 * StateSignature.
 */
using Pos.InStoreClientService.Message;
using Pos.State.Processing;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetStateSignatureHandler : TerminalRequestHandler<GetStateSignatureRequest, StateSignature>
    {
        public GetStateSignatureHandler(TerminalRequestHandlerArgs<GetStateSignatureRequest> args) : base(args, Method.GET)
        {
        }

        protected override string GetResource() => GetLocationResource("state/signature");

        protected override StateSignature GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);

            var contractsStateSignature = ResponseEnvelope.Data.ToObject<Syrator.InStoreFrontendService.Contracts.State.StateSignature>();
            var stateSignature = new StateSignature();
            // When Data converts to null, the new default StateSignature is kept, so a missing
            // signature still comes back as an empty object.
            if (contractsStateSignature != null)
            {
                stateSignature = Mapper.Map<StateSignature>(contractsStateSignature);
            }

            return stateSignature;
        }
    }
}
