/*
 * Carries no data beyond PosException; callers match on the type.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class ItemNotHeldException : PosException
    {
        public ItemNotHeldException()
        {
        }
    }
}
