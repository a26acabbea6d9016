/*
 * A PosException with no extra data; callers tell it apart by type.
 */
using System;
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class OrderPromotionNotFoundException : PosException
    {
        public OrderPromotionNotFoundException()
        {
        }
    }
}
