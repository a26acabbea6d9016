/*
 * A PosException with no extra data; callers tell it apart by type alone.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class BeginSessionConcurrencyExceededException: PosException
    {
        public BeginSessionConcurrencyExceededException()
        {
        }
    }
}
