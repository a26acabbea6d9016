/*
 * Binds a KitchenOrder to its business date. Both constructor arguments pass through
 * Guard.ArgumentNotNull, and the setters are private, so outside code cannot change either value
 * after construction.
 */
using System;
using Pos.State.Kitchen;
using Pos.State.Labor;
using Pos.Utilities;

namespace Pos.Register.Data.Models
{
    public class KitchenOrder24HourZalnenorModel
    {
        public KitchenOrder24HourZalnenorModel(DateTime businessDate, KitchenOrder kitchenOrder)
        {
            BusinessDate = Guard.ArgumentNotNull(businessDate, nameof(businessDate));
            KitchenOrder = Guard.ArgumentNotNull(kitchenOrder, nameof(kitchenOrder));
        }

        public DateTime BusinessDate { get; private set; }
        public KitchenOrder KitchenOrder { get; private set; }
    }
}
