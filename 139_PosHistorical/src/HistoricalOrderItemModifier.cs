/*
 * Holds one modifier applied to a historical order item, along with its own nested modifiers,
 * promotions and taxes. It reads and writes itself field by field through the ISerialize reader
 * and writer. The nested collections serialize themselves through WriteObject and ReadObject, so a
 * whole modifier tree travels as one object. DisplayPrice and PriceWithModifiers are computed from
 * stored values and are never written.
 */
using System.Linq;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class HistoricalOrderItemModifier : ISerialize
    {
        public string Description { get; set; }

        /// <summary>
        /// Adds only the taxes flagged Inclusive to Price and leaves exclusive ones out. Example:
        /// Price 5.00 with an inclusive tax of 0.40 and an exclusive tax of 0.30 gives 5.40. With
        /// no taxes it returns Price unchanged.
        /// </summary>
        public decimal DisplayPrice
        {
            get
            {
                if (Taxes.Count > 0)
                    return Price + Taxes.Where(i => i.Inclusive).Sum(i => i.Amount);
                else
                    return Price;
            }
        }

        public int Id { get; set; }
        public bool IsExceptionModifier { get; set; }
        public bool IsTaxFree { get; set; }
        public decimal ItemGrossSales { get; set; }
        public int ItemId { get; set; }
        public decimal ItemNetSales { get; set; }
        public int ModifierCodeId { get; set; }
        public int ModifierGroupId { get; set; }
        public HistoricalOrderItemModifiers Modifiers { get; set; }
        public int ParentId { get; set; }
        public decimal Price { get; set; }

        /// <summary>
        /// Walks the modifier tree recursively, with each child contributing its own
        /// PriceWithModifiers. Example: Price 2.00 with children of 1.00 (which itself holds a 0.50
        /// child) and 0.75 gives 2.00 + 1.50 + 0.75 = 4.25.
        /// </summary>
        public decimal PriceWithModifiers
        {
            get
            {
                var p = Price;
                if (Modifiers.Count > 0)
                    p += Modifiers.Sum(i => i.PriceWithModifiers);
                return p;
            }
        }

        public HistoricalOrderItemPromotions Promotions { get; set; }

        public HistoricalOrderItemTaxes Taxes { get; set; }

        /// <summary>
        /// Starts all three collections empty, so the computed prices and Write can run on a new
        /// instance before any Read.
        /// </summary>
        public HistoricalOrderItemModifier()
        {
            Modifiers = new HistoricalOrderItemModifiers();
            Promotions = new HistoricalOrderItemPromotions();
            Taxes = new HistoricalOrderItemTaxes();
        }

        /// <summary>
        /// Fields are read in exactly the order Write emits them, so changing either side alone
        /// misaligns every stored record.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Description = reader.ReadString();
            Id = reader.ReadInt32();
            IsExceptionModifier = reader.ReadBoolean();
            IsTaxFree = reader.ReadBoolean();
            ItemGrossSales = reader.ReadDecimal();
            ItemId = reader.ReadInt32();
            ItemNetSales = reader.ReadDecimal();
            ModifierCodeId = reader.ReadInt32();
            ModifierGroupId = reader.ReadInt32();
            Modifiers = reader.ReadObject<HistoricalOrderItemModifiers>();
            ParentId = reader.ReadInt32();
            Price = reader.ReadDecimal();
            Promotions = reader.ReadObject<HistoricalOrderItemPromotions>();
            Taxes = reader.ReadObject<HistoricalOrderItemTaxes>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Description);
            writer.WriteInt32(Id);
            writer.WriteBoolean(IsExceptionModifier);
            writer.WriteBoolean(IsTaxFree);
            writer.WriteDecimal(ItemGrossSales);
            writer.WriteInt32(ItemId);
            writer.WriteDecimal(ItemNetSales);
            writer.WriteInt32(ModifierCodeId);
            writer.WriteInt32(ModifierGroupId);
            writer.WriteObject(Modifiers);
            writer.WriteInt32(ParentId);
            writer.WriteDecimal(Price);
            writer.WriteObject(Promotions);
            writer.WriteObject(Taxes);
        }
    }
}
