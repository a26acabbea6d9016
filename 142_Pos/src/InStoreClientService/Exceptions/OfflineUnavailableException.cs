/*
 * Derives from ServerCommunicationException, so a catch of that abstract base also catches it.
 */
namespace Pos.InStoreClientService.Exceptions
{
    public class OfflineUnavailableException : ServerCommunicationException
    {
        public OfflineUnavailableException()
        {
        }
    }
}
