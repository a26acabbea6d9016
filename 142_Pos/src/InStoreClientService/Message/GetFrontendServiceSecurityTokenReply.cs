/*
 * Returns a token string as a reply. The setter is private, so Token is set only by the JSON
 * constructor or by Read, using the Null string variants paired in Read and Write.
 */
using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    public class GetFrontendServiceSecurityTokenReply : ISerialize
    {
        [SerializeNull]
        public string Token { get; private set; }

        public GetFrontendServiceSecurityTokenReply() { }

        [Newtonsoft.Json.JsonConstructor]
        public GetFrontendServiceSecurityTokenReply(string token)
        {
            Token = token;
        }

        public void Read(IReader reader)
        {
            Token = reader.ReadStringNull();
        }

        public void Write(IWriter writer)
        {
            writer.WriteStringNull(Token);
        }
    }
}
