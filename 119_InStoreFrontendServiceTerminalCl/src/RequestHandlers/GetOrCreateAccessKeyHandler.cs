/*
 * Gets or creates an access key for a terminal number by POSTing to
 * accessKeys/{TerminalNumber}/getOrCreate and returns the envelope's Data as a byte array. Unlike
 * the other handlers, it derives from RequestHandler with RequestHandlerArgs. It also defines its
 * own request type, which holds only the terminal number.
 */
using InStoreFrontendService.Client.RequestHandlers;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetOrCreateAccessKeyHandler : RequestHandler<GetOrCreateAccessKeyRequest, byte[]>
    {
        public GetOrCreateAccessKeyHandler(RequestHandlerArgs<GetOrCreateAccessKeyRequest> args) : base(args, Method.POST)
        {
        }

        protected override string GetResource()
        {
            return GetLocationResource($"accessKeys/{Request.TerminalNumber}/getOrCreate");
        }
        
        protected override byte[] GetResultFromResponse(IRestResponse response)
        {
            return ParseResponseContent(response.Content).Data.ToObject<byte[]>();
        }
    }

    public class GetOrCreateAccessKeyRequest
    {
        public int TerminalNumber { get; }

        public GetOrCreateAccessKeyRequest(int terminalNumber)
        {
            TerminalNumber = terminalNumber;
        }
    }
}
