/*
 * Derives from ServerCommunicationException, so catching that abstract base also catches it.
 */
namespace Pos.InStoreClientService.Exceptions
{
    public class ServerRequestTimeoutException : ServerCommunicationException
    {
        public ServerRequestTimeoutException() { }
    }
}
