/*
 * A PosException subtype without members; catch it by type alone.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class DuplicateClientException : PosException
    {
        public DuplicateClientException()
        {
        }
    }
}
