/*
 * Reads the location's AWS credentials configuration with a GET that carries no request data. The
 * envelope's Data is converted straight into AwsCredentials. With no ProcessResponse override,
 * every status is handled by the base class.
 */
using Syrator.InStoreFrontendService.Contracts;
using InStoreFrontendService.Client.RequestHandlers;
using Newtonsoft.Json;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetAwsCredentialsHandler : TerminalRequestHandler<Void, AwsCredentials>
    {
        public GetAwsCredentialsHandler(TerminalRequestHandlerArgs<Void> args) : base(args, Method.GET)
        {
        }

        protected override string GetResource()
        {
            return GetLocationResource("configuration/awsCredentials");
        }

        protected override AwsCredentials GetResultFromResponse(IRestResponse response)
        {
            // ToObject converts the parsed token directly, with no round trip through a string.
            return ParseResponseContent(response.Content).Data.ToObject<AwsCredentials>();
        }
    }
}
