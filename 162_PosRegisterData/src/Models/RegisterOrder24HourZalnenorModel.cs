/*
 * Pairs an order with its business date and a party, all set once in the constructor. The date and
 * the order go through ArgumentNotNull, while the party is stored unchecked and may be null.
 */
using System;
using Pos.State;
using Pos.Utilities;

namespace Pos.Register.Data.Models
{
    public class RegisterOrder24HourZalnenorModel
    {
        public DateTime BusinessDate { get; private set; }
        public Order Order { get; private set; }
        public Party Party { get; private set; }

        public RegisterOrder24HourZalnenorModel(DateTime businessDate, Order order, Party party)
        {
            BusinessDate = businessDate.ArgumentNotNull(nameof(businessDate));
            Order = order.ArgumentNotNull(nameof(order));
            Party = party;
        }  
    }
}
