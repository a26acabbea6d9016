/*
 * An empty PosException subtype, recognized by its type alone.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class ItemNotGiftCardException : PosException
    {
        public ItemNotGiftCardException()
        {
        }
    }
}
