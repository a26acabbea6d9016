/*
 * Serializable order line holding an integer item code and a double price.
 */
using System;

namespace Pos.Loyalty.FENVIVIA.Request
{
    [Serializable]
    public class FenviviaOrderItem
    {
        public int ItemCode { get; set; }
        public double Price { get; set; }

        public FenviviaOrderItem(int itemCode, double price)
        {
            ItemCode = itemCode;
            Price = price;
        }
    }
}
