/*
 * Represents one line item of a historical order, with its own discounts, donations, promotions,
 * taxes and a tree of modifiers in which each modifier can hold child modifiers, taxes and
 * promotions. Most totals are built by walking that tree recursively from the top-level Modifiers
 * down, and they are added to the item's own collections where a method asks for them. Per-tax
 * totals are first keyed by TaxId and can then be regrouped by display name through a supplied
 * Taxes lookup. Serialization writes the HistoricalOrderEntry fields first and then this class's
 * fields in one fixed order that Read mirrors.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Syrator;
using Syrator.Foundation;
using Pos.Interfaces;
using Pos.Reporting;

namespace Pos.Historical
{
	public class HistoricalItem : HistoricalOrderEntry, IOrderItem
	{
		[SerializeNull]
		public NameValuePairs AdditionalData { get; set; }
		public bool Cleared { get; set; }
		public int CompositeComponentId { get; set; }
		public int CompositeOrderItemId { get; set; }
		public bool Deleted { get; set; }
		public byte Denominator { get; set; }
		public int DestinationId { get; set; }
		/// <summary>
		/// The constructor sets this and the other collections to empty instances, so the total
		/// methods can iterate them without null checks before any Read takes place.
		/// </summary>
		public HistoricalOrderItemDiscounts Discounts { get; set; }

        /// <summary>
        /// Adds each top-level modifier's PriceWithModifiers to Price and subtracts the item-level
        /// discounts and promotions; modifier promotions are not subtracted. Example: Price 10, one
        /// modifier at 2, a discount of 3 and a promotion of 1 give 10 + 2 - (3 + 1) = 8.
        /// </summary>
        public decimal DiscountedPriceWithModifiers => Price + Modifiers.Sum( i => i.PriceWithModifiers ) - ( GetValueOfDiscounts() + GetValueOfPromotions() );

        /// <summary>
        /// Alter this property with awareness of its usage in ember. It exists for display in the bill print.
        /// This method doesn't work when we've extracted the tax amount out of a tax inclusive amount. the reporting totals don't show this technique.
        /// </summary>
        public decimal DisplayPrice
        {
            get
            {
                // With no taxes the bare Price is returned; otherwise only the amounts of taxes
                // flagged Inclusive are added. Example: Price 9.00 with an inclusive tax of 0.90
                // and an addon tax of 0.50 gives 9.90, and a list holding only addon taxes gives
                // Price unchanged.
                if ( Taxes.Count == 0 )
                {
                    return Price;
                }

                // adds the tax to the price, this makes sense intuitively for inclusive taxes,
                // but it can also be done for addon taxes as long as the return value is used only for display
                return Price + Taxes.Where( i => i.Inclusive ).Sum( i => i.Amount );
            }
        }

        public HistoricalOrderItemDonations Donations { get; set; }
		public decimal GrossSales { get; set; }
		public decimal GrossSalesAdj { get; set; }  // adjusted based on quantity and units
		public bool IsTaxFree { get; set; }
		public short ItemCount { get; set; }
		public decimal ItemGrossSales { get; set; }
		public decimal ItemNetSales { get; set; }
		public HistoricalOrderItemModifiers Modifiers { get; set; }
		public decimal NetSales { get; set; }
		public bool NonRevenueItem { get; set; }
		[SerializeNull]
		public string Note { get; set; }
		public HistoricalOrderItemPromotions Promotions { get; set; }
		public byte Quantity { get; set; }
        public decimal PriceWithModifiers
        {
            get
            {
                var price = Price;
                // The Count check only skips the Sum call, because Sum over an empty collection
                // already yields zero. Example: Price 5 with modifiers worth 1 and 0.50 gives
                // 6.50.
                if (Modifiers.Count > 0)
                {
                    price += Modifiers.Sum(i => i.PriceWithModifiers);
                }
                return price;
            }
        }
        public decimal Sales { get; set; }
		public short SplitItemId { get; set; }
		public int State { get; set; }
		public HistoricalOrderItemTaxes Taxes { get; set; }
		public decimal TotalSales { get; set; }
		public decimal Units { get; set; }
		[SerializeNull]
		public HistoricalVoid Void { get; set; }
		public bool Voided { get; set; }

        public HistoricalItem() : base()
        {
            this.Discounts = new HistoricalOrderItemDiscounts();
            this.Donations = new HistoricalOrderItemDonations();
            this.Promotions = new HistoricalOrderItemPromotions();
            this.Modifiers = new HistoricalOrderItemModifiers();
            this.Taxes = new HistoricalOrderItemTaxes();
        }

        /// <summary>
        /// Walks depth-first and appends every descendant right after its parent, so the order
        /// stays parent-then-children; the caller adds the starting modifier itself.
        /// </summary>
        private void AddNestedModifiers( HistoricalOrderItemModifier modifier, HistoricalOrderItemModifiers modifiers )
        {
            foreach( var mod in modifier.Modifiers )
            {
                modifiers.Add( mod );
                AddNestedModifiers( mod, modifiers );
            }
        }

        /// <summary>
        /// Two empty lists match and lists of different length never do. Otherwise each modifier in
        /// mods is paired with the first modifier in otherMods that agrees on code id, group id,
        /// price, exception flag and description, and then the child lists of that pair are
        /// compared recursively. The first modifier that finds no pair, or whose children differ,
        /// makes the result false.
        /// </summary>
        public bool CompareModifiers( HistoricalOrderItemModifiers mods, HistoricalOrderItemModifiers otherMods )
        {
            if ( mods.Count == 0 && otherMods.Count == 0 )
            {
                return true;
            }

            if ( mods.Count != otherMods.Count )
            {
                return false;
            }

            // At this point mods holds at least one entry, because equal counts that are not both
            // zero are all that reach here, so the loop always runs and overwrites this initial
            // false.
            var result = false;
            foreach( var mod in mods )
            {
                var foundMod = false;
                HistoricalOrderItemModifier foundOtherMod = null;
                foreach( var otherMod in otherMods )
                {
                    if ( mod.ModifierCodeId == otherMod.ModifierCodeId &&
                        mod.ModifierGroupId == otherMod.ModifierGroupId &&
                        mod.Price == otherMod.Price &&
                        mod.IsExceptionModifier == otherMod.IsExceptionModifier &&
                        mod.Description == otherMod.Description )
                    {
                        foundMod = true;
                        foundOtherMod = otherMod;
                        break;
                    }
                }

                if ( foundMod && CompareModifiers( mod.Modifiers, foundOtherMod.Modifiers ) )
                {
                    result = true;
                }
                else
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a flat, pre-order copy of the whole modifier tree. Example: top-level [A with
        /// child B, which has child C; D] gives A, B, C, D.
        /// </summary>
        public HistoricalOrderItemModifiers GetAllOrderItemModifiers()
        {
            var modifiers = new HistoricalOrderItemModifiers();
            foreach ( var modifier in this.Modifiers )
            {
                modifiers.Add( modifier );
                AddNestedModifiers( modifier, modifiers );
            }

            return modifiers;
        }

        /// <summary>
        /// Adds each of the modifier's tax amounts into the shared totals dictionary under its
        /// TaxId, then recurses so that taxes from every depth go into the same dictionary.
        /// </summary>
        private void GetModifierTotalsByType( HistoricalOrderItemModifier modifier, Dictionary<int, decimal> totals )
        {
            foreach( var tax in modifier.Taxes )
            {
                if (totals.ContainsKey( tax.TaxId ))
                {
                    totals[tax.TaxId] += tax.Amount;
                }
                else
                {
                    totals[tax.TaxId] = tax.Amount;
                }
            }
            foreach( var childModifier in modifier.Modifiers )
            {
                GetModifierTotalsByType( childModifier, totals );
            }
        }

        /// <summary>
        /// Sums only the item-level Discounts collection and returns 0 when it is empty.
        /// </summary>
        public decimal GetValueOfDiscounts()
        {
            decimal value = 0.0M;    // decimal value in order item is initialized to zero because of a bug in the newer non-tax calculation logic

            foreach ( var discount in Discounts ) 
            {
                value += discount.Amount;
            }

            return value;
        }

        /// <summary>
        /// Returns the modifier's own Price plus the prices of all its descendants; taxes and
        /// promotions are not counted.
        /// </summary>
        private decimal GetValueOfModifier( HistoricalOrderItemModifier modifier )
        {
            var value = modifier.Price;
            foreach ( var subMod in modifier.Modifiers )
            {
                value += GetValueOfModifier( subMod );
            }
            return value;
        }

        /// <summary>
        /// Totals promotions across the whole modifier tree; the item's own Promotions are counted
        /// only by GetValueOfPromotions.
        /// </summary>
        public decimal GetValueOfModifierPromotions()
        {
            decimal value = 0.0M;    // decimal value in order item is initialized to zero because of a bug in the newer non-tax calculation logic

            foreach ( var modifier in Modifiers )
            {
                value += GetValueOfModifierPromotions( modifier );
            }

            return value;
        }

        private decimal GetValueOfModifierPromotions( HistoricalOrderItemModifier modifier )
        {
            var value = modifier.Promotions.Sum(x => x.Amount);
            foreach( var subMod in modifier.Modifiers )
            {
                value += GetValueOfModifierPromotions( subMod );
            }

            return value;
        }

        /// <summary>
        /// Sums the prices of every modifier at every depth. Example: A at 1 with child B at 0.50,
        /// plus D at 2, gives 3.50.
        /// </summary>
        public decimal GetValueOfModifiers()
        {
            decimal value = 0.0M;    // decimal value in order item is initialized to zero because of a bug in the newer non-tax calculation logic

            foreach( var modifier in Modifiers )
            {
                value += GetValueOfModifier( modifier );
            }

            return value;
        }

        /// <summary>
        /// Adds the modifier's own tax amounts and, recursively, those of all its descendants.
        /// </summary>
        private decimal GetValueOfModifierTax( HistoricalOrderItemModifier modifier )
        {
            decimal value = 0;
            foreach( var tax in modifier.Taxes )
            {
                value += tax.Amount;
            }
            foreach ( var subMod in modifier.Modifiers )
            {
                value += GetValueOfModifierTax( subMod );
            }
            return value;
        }

        public decimal GetValueOfPromotions()
        {
            decimal value = 0.0M;    // decimal value in order item is initialized to zero because of a bug in the newer non-tax calculation logic

            foreach ( var promotion in Promotions )
            {
                value += promotion.Amount;
            }

            return value;
        }

        /// <summary>
        /// Counts the item's own taxes plus every tax in the modifier tree, inclusive and addon
        /// alike, since no Inclusive filter is applied here.
        /// </summary>
        public decimal GetValueOfTaxes()
        {
            decimal value = 0.0M;    // decimal value in order item is initialized to zero because of a bug in the newer non-tax calculation logic

            foreach ( var tax in Taxes )
            {
                value += tax.Amount;
            }

            foreach ( var modifier in Modifiers )
            {
                value += GetValueOfModifierTax( modifier );
            }

            return value;
        }

        /// <summary>
        /// Any one of the three flags set is enough to return true.
        /// </summary>
        public bool IsClearedDeletedOrVoided()
        {
            return this.Cleared || this.Deleted || this.Voided;
        }

        /// <summary>
        /// Starts from the item's own taxes and then folds in the modifier tree. Example: item tax
        /// 5 at 0.80, a modifier tax 5 at 0.10 and a child modifier tax 7 at 0.05 give {5: 0.90, 7:
        /// 0.05}.
        /// </summary>
        public Dictionary<int, decimal> TaxTotalsByType()
        {
            var taxTotals = new Dictionary<int, decimal>();

            foreach ( var tax in this.Taxes )
            {
                if ( taxTotals.ContainsKey( tax.TaxId ) )
                {
                    taxTotals[tax.TaxId] += tax.Amount;
                }
                else
                {
                    taxTotals[tax.TaxId] = tax.Amount;
                }
            }

            foreach( var modifier in this.Modifiers )
            {
                GetModifierTotalsByType( modifier, taxTotals );
            }
            return taxTotals;
        }

        /// <summary>
        /// Regroups TaxTotalsByType by name, using DisplayName unless it is blank and Name
        /// otherwise. TaxIds that stateTaxes does not contain are dropped. Keys are the lower-cased
        /// name, so different TaxIds whose names differ only in case merge into one group. Example:
        /// tax 5 "State Tax" at 0.90 and tax 7 "state tax" at 0.05 give one group keyed "state
        /// tax", named "State Tax", with Amount 0.95.
        /// </summary>
        public Dictionary<string, AmountGroup> TaxTotalsByTypeAndDisplayName( Taxes stateTaxes )
        {
            var taxTotals = TaxTotalsByType();

            var retval = new Dictionary<string, AmountGroup>();

            foreach ( var taxTotal in taxTotals )
            {
                Tax tax;
                if ( stateTaxes.TryGetValue( taxTotal.Key, out tax ) )
                {
                    var name = String.IsNullOrWhiteSpace( tax.DisplayName ) ? tax.Name : tax.DisplayName;
                    var id = name.ToLower();
                    AmountGroup amountGroup;
                    if ( !retval.TryGetValue( id, out amountGroup ) )
                    {
                        amountGroup = new AmountGroup
                        {
                            Name = name,
                            Id = id,
                        };
                        retval.Add( id, amountGroup );
                    }
                    // A group that already exists takes the new amount on top of the old one, so
                    // this addition is what merges taxes that share a name.
                    amountGroup.Amount += taxTotal.Value;
                }
            }
            return retval;
        }

        /// <summary>
        /// base.Read has to run first because Write emits the base fields first; every read below
        /// must keep the same position and type as its matching write.
        /// </summary>
        protected override void Read (IReader reader)
    	{
            base.Read (reader);

            this.AdditionalData = SerializeHelper.ReadNameValuePairsNull(reader);
    		this.Denominator = reader.ReadByte();
    		this.DestinationId = reader.ReadInt32();
    		this.Note = reader.ReadStringNull();
    		this.Cleared = reader.ReadBoolean();
    		this.CompositeComponentId = reader.ReadInt32();
    		this.CompositeOrderItemId = reader.ReadInt32();
    		this.Deleted = reader.ReadBoolean();
    		this.Voided = reader.ReadBoolean();
    		this.Units = reader.ReadDecimal();
    		// Void is optional and pairs with WriteObjectNull, so a null void round-trips as null.
    		this.Void = reader.ReadObjectNull<HistoricalVoid>();
    		// These reads replace the empty collections set up by the constructor with the ones
    		// stored in the stream.
    		this.Discounts = reader.ReadObject<HistoricalOrderItemDiscounts>();
    		this.Donations = reader.ReadObject<HistoricalOrderItemDonations>();
    		this.Promotions = reader.ReadObject<HistoricalOrderItemPromotions>();
    		this.Modifiers = reader.ReadObject<HistoricalOrderItemModifiers>();
    		this.Taxes = reader.ReadObject<HistoricalOrderItemTaxes>();
    		this.GrossSalesAdj = reader.ReadDecimal();
    		this.GrossSales = reader.ReadDecimal();
    		this.NetSales = reader.ReadDecimal();
    		this.NonRevenueItem = reader.ReadBoolean();
    		this.Sales = reader.ReadDecimal();
    		this.TotalSales = reader.ReadDecimal();
    		this.ItemCount = reader.ReadInt16();
    		this.ItemGrossSales = reader.ReadDecimal();
    		this.ItemNetSales = reader.ReadDecimal();
    		this.SplitItemId = reader.ReadInt16();
    		this.Quantity = reader.ReadByte();
            this.State = reader.ReadInt32();
    		this.IsTaxFree = reader.ReadBoolean();
        }

        /// <summary>
        /// The stream order here differs from the order the properties are declared in, and it is
        /// this sequence that defines the layout, so any change must be made the same way in Read.
        /// </summary>
        protected override void Write (IWriter writer)
    	{
            base.Write (writer);

            // AdditionalData may be null; the null-aware helper keeps that case readable by
            // ReadNameValuePairsNull.
            SerializeHelper.WriteNameValuePairsNull (writer, this.AdditionalData);
    		writer.WriteByte (this.Denominator);
    		writer.WriteInt32 (this.DestinationId);
    		writer.WriteStringNull (this.Note);
    		writer.WriteBoolean (this.Cleared);
    		writer.WriteInt32 (this.CompositeComponentId);
    		writer.WriteInt32 (this.CompositeOrderItemId);
    		writer.WriteBoolean (this.Deleted);
    		writer.WriteBoolean (this.Voided);
    		writer.WriteDecimal (this.Units);
    		writer.WriteObjectNull (this.Void);
    		writer.WriteObject (this.Discounts);
    		writer.WriteObject (this.Donations);
    		writer.WriteObject (this.Promotions);
    		writer.WriteObject (this.Modifiers);
    		writer.WriteObject (this.Taxes);
    		writer.WriteDecimal (this.GrossSalesAdj);
    		writer.WriteDecimal (this.GrossSales);
    		writer.WriteDecimal (this.NetSales);
    		writer.WriteBoolean (this.NonRevenueItem);
    		writer.WriteDecimal (this.Sales);
    		writer.WriteDecimal (this.TotalSales);
    		writer.WriteInt16 (this.ItemCount);
    		writer.WriteDecimal (this.ItemGrossSales);
    		writer.WriteDecimal (this.ItemNetSales);
    		writer.WriteInt16 (this.SplitItemId);
    		writer.WriteByte (this.Quantity);
            writer.WriteInt32 (this.State);
            writer.WriteBoolean (this.IsTaxFree);
        }
    }
}
