/*
 * Adds no fields to PosException; only the type distinguishes it.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class OrderDonationNotFoundException : PosException
    {
        public OrderDonationNotFoundException()
        {
        }
    }
}
