using System;

namespace Pos.InStoreClientService.Exceptions
{
    public class OrderPromotionNotFoundException : Exception
    {
        /// <summary>
        /// Thrown when the order promotion cannot be found.
        /// </summary>
        public OrderPromotionNotFoundException()
        {
        }
    }
}
