/*
 * An empty PosException subtype, distinguished only by its type.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class FutureOrderNotInEditModeException : PosException
    {
        public FutureOrderNotInEditModeException()
        {
        }
    }
}
