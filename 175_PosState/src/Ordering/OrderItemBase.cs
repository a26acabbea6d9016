/*
 * Shared state and pricing logic for order items that carry nested modifiers, per-item taxes and
 * deferred modifiers. OrderEntry supplies the price, description and ids; this layer adds the
 * original price, the modifier tree, taxes and ordering fields. It computes totals by recursing
 * through Modifiers, whose elements are themselves OrderItemBase subclasses. CompareModifiers and
 * Equals treat two modifier trees as equal when they hold the same modifiers in any order, with
 * each one matched once. Binary Read and Write list fields in the same sequence after the base
 * fields.
 */
namespace Pos.State.Ordering
{
    using Syrator;
    using Syrator.Collections.Generic;
    using Syrator.Foundation;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public abstract class OrderItemBase :
        OrderEntry,
        IEquatable<OrderItemBase>
    {
        /// <summary>
        /// Keeps the price given at construction or read, separate from Price; the XML default
        /// names Price because a missing OriginalPrice is read back as Price.
        /// </summary>
        [XmlSerializeDefault("Price")]
        private decimal _originalPrice;
        private DeferredModifiers _deferredModifiers;

        protected OrderItemBase(OrderEntryType type)
            : base(type)
        {
            _deferredModifiers = new DeferredModifiers();
            Modifiers = new OrderItemModifiers();
            Taxes = new OrderItemTaxes();
        }

        protected OrderItemBase(OrderEntryType type, int entryId, long orderId, int itemId, string description, decimal price, bool nonRevenueItem, OrderItemModifiers modifiers, DeferredModifiers deferredModifiers, OrderItemTaxes taxes)
            : base(type, entryId, orderId, description, price)
        {
            // A null deferredModifiers becomes an empty collection, but modifiers and taxes are
            // stored as passed, and PriceWithModifiers needs Modifiers to be non-null.
            _deferredModifiers = deferredModifiers ?? new DeferredModifiers();
            ItemId = itemId;
            Modifiers = modifiers;
            Taxes = taxes;
            _originalPrice = price;
            NonRevenueItem = nonRevenueItem;
        }

        [Newtonsoft.Json.JsonConstructor]
        protected OrderItemBase(OrderEntryType type, int entryId, long orderId, string description, decimal price, decimal originalPrice, sbyte index, int itemId, sbyte level, DeferredModifiers deferredModifiers, OrderItemModifiers modifiers, bool nonRevenueItem, byte sortPriority, OrderItemTaxes taxes)
            :
                base(type, entryId, orderId, description, price)
        {
            _originalPrice = originalPrice;
            Index = index;
            ItemId = itemId;
            Level = level;
            _deferredModifiers = deferredModifiers;
            Modifiers = modifiers;
            NonRevenueItem = nonRevenueItem;
            SortPriority = sortPriority;
            Taxes = taxes;
        }

        public sbyte Index
        {
            get;
            set;
        }

        /// <summary>
        /// True only when the original price is nonzero and no tax has a nonzero amount; for
        /// example, OriginalPrice 5.00 with Taxes null or empty gives true, while OriginalPrice
        /// 0.00 gives false whatever the taxes.
        /// </summary>
        public bool IsTaxFree
        {
            get
            {
                return _originalPrice != 0.00M && (Taxes == null || Taxes.Count == 0 || Taxes.All(x => x.Amount == 0.00M));
            }
        }

        public int ItemId
        {
            get;
            set;
        }

        public sbyte Level
        {
            get;
            set;
        }

        public DeferredModifiers DeferredModifiers
        {
            get { return _deferredModifiers; }
            set { _deferredModifiers = value; }
        }

        public OrderItemModifiers Modifiers
        {
            get;
            set;
        }

        public bool NonRevenueItem
        {
            get;
            set;
        }

        public decimal OriginalPrice
        {
            get
            {
                return _originalPrice;
            }
        }

        /// <summary>
        /// Adds each child's PriceWithModifiers, so the whole tree is summed; an item at 8.00 with
        /// a 1.00 modifier that holds a 0.50 nested modifier gives 9.50.
        /// </summary>
        public decimal PriceWithModifiers
        {
            get
            {
                decimal price = Price;
                if (Modifiers.Count > 0)
                {
                    price += Modifiers.Sum(i => i.PriceWithModifiers);
                }

                return price;
            }
        }

        /// <summary>
        /// Gets or sets the sort priority.
        /// </summary>
        /// <value>The sort priority.</value>
        public byte SortPriority
        {
            get;
            set;
        }
      
        [SerializeNull]
        public OrderItemTaxes Taxes
        {
            get;
            set;
        }

        /// <summary>
        /// Removes only inclusive taxes, which already sit inside Price; Price 10.00 with an
        /// inclusive tax of 0.91 and an exclusive tax of 0.80 gives 9.09, and null Taxes gives
        /// Price unchanged.
        /// </summary>
        public decimal TaxExclusivePrice => Price - (Taxes?.Where(i => i.Inclusive).Sum(i => i.Amount) ?? 0.00M);

        /// <summary>
        /// Uses the same recursion as PriceWithModifiers, but each level contributes its
        /// tax-exclusive price.
        /// </summary>
        public decimal TaxExclusivePriceWithModifiers
        {
            get
            {
                decimal price = TaxExclusivePrice;

                if (Modifiers.Count > 0)
                {
                    price += Modifiers.Sum(i => i.TaxExclusivePriceWithModifiers);
                }

                return price;
            }
        }

        /// <summary>
        /// Public entry point that defers to CloneCore, which each subclass implements to return a
        /// copy of its own type.
        /// </summary>
        public OrderItemBase Clone()
        {
            return CloneCore();
        }

        protected abstract OrderItemBase CloneCore();

        /// <summary>
        /// Subclasses decide which price is taxed and may vary that rule by stateVersion.
        /// </summary>
        public abstract decimal GetTaxablePrice(decimal stateVersion);

        /// <summary>
        /// Wraps each modifier in a one-element collection so the single pair goes through the same
        /// matching, including their nested modifiers.
        /// </summary>
        public static bool CompareModifiers(OrderItemModifier modifier, OrderItemModifier otherModifier)
        {
            var mods = new OrderItemModifiers();
            mods.Add(modifier);
            var otherMods = new OrderItemModifiers()
                                {
                                    otherModifier
                                };
            return CompareModifiers(mods, otherMods);
        }

        /// <summary>
        /// Order-insensitive comparison. Two empty collections are equal and different counts are
        /// not. Otherwise every modifier in mods must find an unused partner in otherMods with the
        /// same code, group, level, price, exception flag, description and item id, whose nested
        /// modifiers also compare equal. foundMods records partners already taken, by Id, so mods
        /// [A, A] against otherMods [A, B] fails because the second A cannot reuse the first
        /// partner.
        /// </summary>
        public static bool CompareModifiers(OrderItemModifiers mods, OrderItemModifiers otherMods)
        {
            if (mods.Count == 0 && otherMods.Count == 0)
            {
                return true;
            }

            if (mods.Count != otherMods.Count)
            {
                return false;
            }

            bool sameModifiers = false;
            var foundMods = new List<int>();
            foreach (OrderItemModifier modifier in mods)
            {
                bool foundMatch = false;
                OrderItemModifier matchingModifier = null;
                foreach (OrderItemModifier otherModifier in otherMods)
                {
                    if (modifier.ModifierCodeId == otherModifier.ModifierCodeId
                        && modifier.ModifierGroupId == otherModifier.ModifierGroupId
                        && modifier.Level == otherModifier.Level
                        && modifier.Price == otherModifier.Price
                        && modifier.IsExceptionModifier == otherModifier.IsExceptionModifier
                        && modifier.Description == otherModifier.Description
                        && modifier.ItemId == otherModifier.ItemId
                        && !foundMods.Contains(otherModifier.Id))
                    {
                        foundMatch = true;
                        matchingModifier = otherModifier;
                        foundMods.Add(matchingModifier.Id);
                        break;
                    }
                }

                // The first failed match or nested mismatch ends the loop with false; because the
                // count check already passed, finishing the loop means every modifier matched.
                if (foundMatch && CompareModifiers(modifier.Modifiers, matchingModifier.Modifiers))
                {
                    sameModifiers = true;
                }
                else
                {
                    sameModifiers = false;
                    break;
                }
            }

            return sameModifiers;
        }
        /// <summary>
        /// Depth-first search of the modifier tree that checks each modifier's ItemId before
        /// searching its own nested modifiers.
        /// </summary>
        public bool ContainsModifier(int modifierItemId)
        {
            foreach (OrderItemModifier modifier in this.Modifiers)
            {
                if (modifier.ItemId == modifierItemId)
                    return true;

                if (modifier.ContainsModifier(modifierItemId))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Instance version of equals method.
        /// </summary>
        /// <param name="other">The other item to compare to.</param>
        /// <returns>A value indicating whether equals or not.</returns>
        protected bool Equals(OrderItemBase other)
        {
            // OrderEntry's comparison runs first, and the count check then rejects before the more
            // expensive tree match in CompareModifiers.
            if (!base.Equals(other))
            {
                return false;
            }

            if (Modifiers.Count != other.Modifiers.Count)
            {
                return false;
            }

            if (!CompareModifiers(Modifiers, other.Modifiers))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a comma-separated list of descriptions, with nested modifiers in parentheses; a
        /// modifier Cheese holding Extra, followed by Bacon, gives "Cheese (Extra), Bacon", and no
        /// modifiers gives an empty string.
        /// </summary>
        public string GetModifiersAsString()
        {
            StringBuilder modifierSummary = new StringBuilder();

            foreach (OrderItemModifier modifier in this.Modifiers)
            {
                if (modifierSummary.Length > 0)
                {
                    modifierSummary.Append(", ");
                }

                modifierSummary.Append(modifier.Description);
                string nestedModifiers = modifier.GetModifiersAsString();

                if (!string.IsNullOrEmpty(nestedModifiers))
                {
                    modifierSummary.Append(" (");
                    modifierSummary.Append(nestedModifiers);
                    modifierSummary.Append(")");
                }
            }

            return modifierSummary.ToString();
        }

        public int GetCountOfModifiers()
        {
            // Counts the sequence that Traverse yields when following each modifier's Modifiers,
            // run on a clone of the collection.
            return this.Modifiers.Clone().Traverse(i => i.Modifiers).Count();
        }

        bool IEquatable<OrderItemBase>.Equals(OrderItemBase other)
        {
            return Equals(other);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // An absent OriginalPrice falls back to Price, which base.Read has already set, so the
            // base call must stay first.
            _originalPrice = reader.ReadDecimal("OriginalPrice", Price);
            Index = reader.ReadSByte("Index", Index);
            ItemId = reader.ReadInt32("ItemId", ItemId);
            Level = reader.ReadSByte("Level", Level);
            _deferredModifiers = reader.ReadObjectList<DeferredModifiers, DeferredModifier>("DeferredModifiers", "DeferredModifier", _deferredModifiers);
            Modifiers = reader.ReadObjectList<OrderItemModifiers, OrderItemModifier>("Modifiers", "Modifier", Modifiers);

            // When the first modifier was read with Id 0, all top-level modifiers are renumbered
            // 1, 2, 3 and so on; CompareModifiers tracks matched partners by Id, so modifiers that
            // all shared 0 could not each be matched.
            if (Modifiers.Count > 0 && Modifiers[0].Id == 0)
            {
                int id = 1;
                foreach (OrderItemModifier modifier in Modifiers)
                {
                    modifier.Id = id++;
                }
            }

            NonRevenueItem = reader.ReadBoolean("NonRevenueItem", NonRevenueItem);
            SortPriority = reader.ReadByte("SortPriority", SortPriority);
            Taxes = reader.ReadObjectList<OrderItemTaxes, OrderItemTax>("Taxes", "Tax", Taxes);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteDecimal("OriginalPrice", _originalPrice, Price);
            writer.WriteSByte("Index", Index);
            writer.WriteInt32("ItemId", ItemId);
            writer.WriteSByte("Level", Level);
            writer.WriteObjectList("DeferredModifiers", "DeferredModifier", _deferredModifiers);
            writer.WriteObjectList("Modifiers", "Modifier", Modifiers);
            writer.WriteBoolean("NonRevenueItem", NonRevenueItem);
            writer.WriteByte("SortPriority", SortPriority);
            writer.WriteObjectList("Taxes", "Tax", Taxes);
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Fields follow the exact order Write uses below; reordering one side without the
            // other corrupts every later value.
            _originalPrice = reader.ReadDecimal();
            Index = reader.ReadSByte();
            ItemId = reader.ReadInt32();
            Level = reader.ReadSByte();
            _deferredModifiers = reader.ReadObject<DeferredModifiers>();
            Modifiers = reader.ReadObject<OrderItemModifiers>();
            NonRevenueItem = reader.ReadBoolean();
            SortPriority = reader.ReadByte();
            // Taxes uses the null-aware read, matching WriteObjectNull and the SerializeNull
            // marking, so Taxes may be null here, a case IsTaxFree and TaxExclusivePrice handle.
            Taxes = reader.ReadObjectNull<OrderItemTaxes>();

            // A stored original price of zero is replaced by Price, so IsTaxFree sees a zero
            // OriginalPrice only when Price is also zero.
            if (_originalPrice == decimal.Zero)
            {
                _originalPrice = Price;
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteDecimal(_originalPrice);
            writer.WriteSByte(Index);
            writer.WriteInt32(ItemId);
            writer.WriteSByte(Level);
            writer.WriteObject(_deferredModifiers);
            writer.WriteObject(Modifiers);
            writer.WriteBoolean(NonRevenueItem);
            writer.WriteByte(SortPriority);
            writer.WriteObjectNull(Taxes);
        }
    }
}
