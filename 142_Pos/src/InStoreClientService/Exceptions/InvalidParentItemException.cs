/*
 * A PosException without members; callers rely on its type alone.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class InvalidParentItemException : PosException
    {
        public InvalidParentItemException()
        {
        }
    }
}
