/*
 * Pairs an Order with the business date it was created on and its last modified time.
 */
using Pos.State;
using System;

namespace Pos.Register.Data
{
    public class FutureOrderInfo
    {
        public DateTime CreatedBusinessDate;
        public Order Order;
        public DateTime ModifiedTime;
    }
}
