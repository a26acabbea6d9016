/*
 * Adds nothing to PosException; only the type distinguishes it.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class ItemAlreadyHeldException : PosException
    {
        public ItemAlreadyHeldException()
        {
        }
    }
}
