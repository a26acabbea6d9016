/*
 * Downloads the terminal's public or private encryption key as bytes. The path is a fixed
 * v1/terminalencryptionkey path that, unlike the location handlers here, is not built with
 * GetLocationResource.
 */
using InStoreFrontendService.Client.RequestHandlers;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetTerminalEncryptionKeyHandler : RequestHandler<GetTerminalEncryptionKeyRequest, byte[]>
    {
        public GetTerminalEncryptionKeyHandler(RequestHandlerArgs<GetTerminalEncryptionKeyRequest> args)
          : base(args, Method.GET)
        {
        }

        protected override string GetResource()
        {
            // A true PrivateKey selects the path ending in private, and false selects the one
            // ending in public.
            return "v1/terminalencryptionkey/" + (Request.PrivateKey ? "private" : "public");
        }

        protected override byte[] GetResultFromResponse(IRestResponse response)
        {
            var responseEnvelope = ParseResponseContent(response.Content);

            // Newtonsoft converts the Data token to a byte array, decoding a base64 string token
            // into its bytes.
            return responseEnvelope.Data.ToObject<byte[]>();
        }
    }
}
