/*
 * An empty PosException subtype, recognized only by its type when caught.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class CannotRemoveSystemDonationException : PosException
    {
        public CannotRemoveSystemDonationException()
        {
        }
    }
}
