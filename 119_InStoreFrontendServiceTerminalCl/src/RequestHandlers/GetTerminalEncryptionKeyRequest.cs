/*
 * An immutable request whose flag chooses which terminal encryption key, private or public, the
 * handler fetches.
 */
namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetTerminalEncryptionKeyRequest
    {
        public bool PrivateKey { get; }

        public GetTerminalEncryptionKeyRequest(bool privateKey)
        {
            PrivateKey = privateKey;
        }
    }
}
