/*
 * An order item modifier that can hold its own nested modifiers, taxes and promotions, forming a
 * tree under an order item through ParentEntryId and the inherited Modifiers collection. Tax
 * totals and order id updates walk the tree recursively. The taxable price depends on a state
 * version and on the promotions applied. Equality adds modifier-specific fields to the base tree
 * comparison, and serialization appends the modifier fields after everything OrderItemBase writes.
 */
namespace Pos.State.Ordering
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using Syrator;
    using Syrator.Collections.Generic;
    using Syrator.Foundation.Serialization;
    using Syrator.Foundation;

    [DebuggerDisplay("[{Id}] {Description}")]
    public class OrderItemModifier : OrderItemBase, IPromotionRelatedItem, IModifier, IEquatable<OrderItemModifier>
    {
        /// <summary>
        /// This path leaves ItemId, codes and ids at their defaults and only adds an empty
        /// promotion list on top of the base collections.
        /// </summary>
        public OrderItemModifier()
            :
                base(OrderEntryType.ModifierItem)
        {
            Promotions = new OrderItemPromotions();
        }

        /// <summary>
        /// Starts with empty nested modifiers, deferred modifiers, taxes and promotions; Json.NET
        /// selects this constructor and matches parameter names such as modifierGroupid to the
        /// JSON.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public OrderItemModifier(long orderId, int itemId, int entryId, int parentEntryId, int modifierGroupid, sbyte index, int modifierCodeId, sbyte level, byte sortPriority, string description, decimal price, bool isExceptionModifier, bool isRefunded, bool nonRevenueItem)
            :
                base(OrderEntryType.ModifierItem, entryId, orderId, itemId, description, price, nonRevenueItem, new OrderItemModifiers(), new DeferredModifiers(), new OrderItemTaxes())
        {
            Index = index;
            IsExceptionModifier = isExceptionModifier;
            IsRefunded = isRefunded;
            Level = level;
            ModifierCodeId = modifierCodeId;
            ModifierGroupId = modifierGroupid;
            ParentEntryId = parentEntryId;
            Promotions = new OrderItemPromotions();
            SortPriority = sortPriority;
        }


        public bool IsExceptionModifier
        {
            get;
            set;
        }

        public bool IsRefunded
        {
            get;
            set;
        }

        public int ModifierCodeId
        {
            get;
            set;
        }

        public int ModifierGroupId
        {
            get;
            set;
        }

        public int ParentEntryId
        {
            get;
            set;
        }

        public OrderItemPromotions Promotions
        {
            get;
            set;
        }

        /// <summary>
        /// Sums tax amounts over this modifier and all its nested modifiers; inclusive taxes count
        /// only when includeInclusiveTaxes is true.
        /// </summary>
        public decimal CalculateTax(bool includeInclusiveTaxes)
        {
            return GetTaxRecursively(this, includeInclusiveTaxes);
        }

        /// <summary>
        /// Copies through BinarySerializer; CloneCore returns this so that OrderItemBase.Clone
        /// yields an OrderItemModifier.
        /// </summary>
        public OrderItemModifier Clone()
        {
            return BinarySerializer.Clone<OrderItemModifier>(this);
        }

        protected override OrderItemBase CloneCore()
        {
            return Clone();
        }

        /// <summary>
        /// Equals method to determine if equals or not.
        /// </summary>
        /// <param name="other">The other item to compare to.</param>
        /// <returns>A value indicating whether equals or not.</returns>
        private bool Equals(OrderItemModifier other)
        {
            // Builds on OrderItemBase's comparison, which already matches nested modifiers, then
            // requires the flags, codes, parent entry and price to agree.
            if (!base.Equals(other)
                || IsExceptionModifier != other.IsExceptionModifier
                || IsRefunded != other.IsRefunded
                || ModifierCodeId != other.ModifierCodeId
                || ModifierGroupId != other.ModifierGroupId
                || ParentEntryId != other.ParentEntryId
                || Price != other.Price)
            {
                return false;
            }

            return true;
        }

        /// <summary>Gets the taxable price of the modifier depending on the state version.</summary>
        /// <param name="stateVersion">The state version.</param>
        /// <returns>The taxable price.</returns>
        public override decimal GetTaxablePrice(decimal stateVersion)
        {
            // Promotions reduce the taxable price for versions from 3.7030 up to but not including
            // 3.8000, and from 3.8026 on; for example, Price 2.00 with 0.50 of promotions gives
            // 1.50 at 3.75 and at 3.90, but 2.00 at 3.80.
            if ((stateVersion >= 3.7030M && stateVersion < 3.8000M)
                || stateVersion >= 3.8026M)
            {
                return this.Price - this.GetValueOfPromotions();
            }
            else
            {
                return this.Price;
            }
        }

        /// <summary>
        /// Uses only its parameter: exclusive taxes always add, inclusive ones add when requested,
        /// then each nested modifier adds its own total. With an exclusive 0.10, an inclusive 0.05
        /// and a nested exclusive 0.02, false gives 0.12 and true gives 0.17.
        /// </summary>
        private decimal GetTaxRecursively(OrderItemModifier modifier, bool includeInclusiveTaxes)
        {
            decimal amount = 0.0M;

            if (!modifier.Taxes.IsNullOrEmpty())
            {
                foreach (OrderItemTax modifierTax in modifier.Taxes.Where(i => includeInclusiveTaxes || !i.Inclusive).ToList())
                {
                    amount += modifierTax.Amount;
                }
            }

            if (modifier.Modifiers != null && modifier.Modifiers.Count > 0)
            {
                foreach (OrderItemModifier mod in modifier.Modifiers)
                {
                    amount += GetTaxRecursively(mod, includeInclusiveTaxes);
                }
            }

            return amount;
        }

        /// <summary>
        /// Sums every promotion's Amount; an empty list gives zero, and Promotions must not be
        /// null.
        /// </summary>
        public decimal GetValueOfPromotions()
        {
            return this.Promotions.Sum(i => i.Amount);
        }

        /// <summary>
        /// Sets the order id on this modifier and, recursively, on every nested modifier.
        /// </summary>
        public void SetOrderId(long orderId)
        {
            OrderId = orderId;

            foreach (OrderItemModifier nested in this.Modifiers)
            {
                nested.SetOrderId(orderId);
            }
        }

        /// <summary>
        /// Counts only direct children whose ModifierGroupId equals the argument; deeper levels are
        /// not visited, and no children gives 0.
        /// </summary>
        public int GetNestedModifierCountFromItemUid(int itemId)
        {
            if (Modifiers.Count == 0)
            {
                return 0;
            }
            else
            {
                return Modifiers.Count(nm => nm.ModifierGroupId == itemId);
            }
        }
        bool IEquatable<OrderItemModifier>.Equals(OrderItemModifier other)
        {
            return Equals(other);
        }

        /// <summary>
        /// Exposes the same collection to IModifier consumers as a sequence of the interface type.
        /// </summary>
        IEnumerable<IModifier> IModifier.Modifiers
        {
            get
            {
                return Modifiers;
            }
        }

        /// <summary>
        /// Reads the modifier fields after all OrderItemBase fields, in the same order Write emits
        /// them.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            IsExceptionModifier = reader.ReadBoolean();
            IsRefunded = reader.ReadBoolean();
            ModifierCodeId = reader.ReadInt32();
            ModifierGroupId = reader.ReadInt32();
            ParentEntryId = reader.ReadInt32();
            Promotions = reader.ReadObject<OrderItemPromotions>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteBoolean(IsExceptionModifier);
            writer.WriteBoolean(IsRefunded);
            writer.WriteInt32(ModifierCodeId);
            writer.WriteInt32(ModifierGroupId);
            writer.WriteInt32(ParentEntryId);
            writer.WriteObject(Promotions);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            IsExceptionModifier = reader.ReadBoolean("IsExceptionModifier", IsExceptionModifier);
            IsRefunded = reader.ReadBoolean("IsRefunded", IsRefunded);
            ModifierCodeId = reader.ReadInt32("ModifierCodeId", ModifierCodeId);
            ModifierGroupId = reader.ReadInt32("ModifierGroupId", ModifierGroupId);
            ParentEntryId = reader.ReadInt32("ParentEntryId", ParentEntryId);
            Promotions = reader.ReadObjectList<OrderItemPromotions, OrderItemPromotion>("Promotions", "Promotion", Promotions);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteBoolean("IsExceptionModifier", IsExceptionModifier);
            writer.WriteBoolean("IsRefunded", IsRefunded);
            writer.WriteInt32("ModifierCodeId", ModifierCodeId);
            writer.WriteInt32("ModifierGroupId", ModifierGroupId);
            writer.WriteInt32("ParentEntryId", ParentEntryId);

            writer.WriteObjectList("Promotions", "Promotion", Promotions);
        }
    }
}
