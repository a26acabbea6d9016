/*
 * Holds one day's rolled-up figures for a location (budgets, sales, labor, customer, discount,
 * promotion and void counts and totals) and copies them to and from the binary ISerialize stream.
 * The class implements only the binary interface and has no XML methods. Read and Write handle the
 * same nineteen properties in the same fixed order, and the stream carries no field names. The two
 * methods must therefore change together.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// Every property is a plain auto-property with no validation or derived logic, so values such
    /// as NetSales or CustomerSignupRate are whatever the producer set, not computed here.
    /// </summary>
    [Serializable]
    [XmlSerializeIgnore]
    public class BusinessDayRollup : ISerialize {
        public DateTime BusinessDate { get; set; }
        public decimal BudgetedSales { get; set; }
        public decimal BudgetedLabor { get; set; }
        public decimal CustomerSignupRate { get; set; }
        public int DiscountCount { get; set; }
        public decimal DiscountTotal { get; set; }
        public decimal GrossSales { get; set; }
        public int ItemCount { get; set; }
        public decimal LaborCost { get; set; }
        public int LaborMinutes { get; set; }
        public Guid LocationId { get; set; }
        public decimal NetSales { get; set; }
        public int NewCustomerCount { get; set; }
        public int OrderCount { get; set; }
        public int PotentialSignups { get; set; }
        public int PromotionCount { get; set; }
        public decimal PromotionTotal { get; set; }
        public int VoidCount { get; set; }
        public decimal VoidTotal { get; set; }

        /// <summary>
        /// Deserialization constructor
        /// </summary>
        public BusinessDayRollup() {
        }

        #region Implementation of ISerialize

        /// <summary>
        /// Reads positionally: after the first three fields the order is alphabetical by property
        /// name, and it must mirror Write exactly. Inserting or reordering a field shifts every
        /// later value, so previously written data would land in the wrong properties; a new field
        /// is safest appended at the end of both methods.
        /// </summary>
        void ISerialize.Read(IReader reader) {
            BusinessDate = reader.ReadDateTime();
            BudgetedSales = reader.ReadDecimal();
            BudgetedLabor = reader.ReadDecimal();
            CustomerSignupRate = reader.ReadDecimal();
            DiscountCount = reader.ReadInt32();
            DiscountTotal = reader.ReadDecimal();
            GrossSales = reader.ReadDecimal();
            ItemCount = reader.ReadInt32();
            LaborCost = reader.ReadDecimal();
            LaborMinutes = reader.ReadInt32();
            LocationId = reader.ReadGuid();
            NetSales = reader.ReadDecimal();
            NewCustomerCount = reader.ReadInt32();
            OrderCount = reader.ReadInt32();
            PotentialSignups = reader.ReadInt32();
            PromotionCount = reader.ReadInt32();
            PromotionTotal = reader.ReadDecimal();
            VoidCount = reader.ReadInt32();
            VoidTotal = reader.ReadDecimal();
        }

        /// <summary>
        /// Mirror of Read. A property written here but not read there, or written with a different
        /// width (Int32 versus decimal), makes every following read consume the wrong bytes.
        /// </summary>
        void ISerialize.Write(IWriter writer) {
            writer.WriteDateTime(BusinessDate);
            writer.WriteDecimal(BudgetedSales);
            writer.WriteDecimal(BudgetedLabor);
            writer.WriteDecimal(CustomerSignupRate);
            writer.WriteInt32(DiscountCount);
            writer.WriteDecimal(DiscountTotal);
            writer.WriteDecimal(GrossSales);
            writer.WriteInt32(ItemCount);
            writer.WriteDecimal(LaborCost);
            writer.WriteInt32(LaborMinutes);
            writer.WriteGuid(LocationId);
            writer.WriteDecimal(NetSales);
            writer.WriteInt32(NewCustomerCount);
            writer.WriteInt32(OrderCount);
            writer.WriteInt32(PotentialSignups);
            writer.WriteInt32(PromotionCount);
            writer.WriteDecimal(PromotionTotal);
            writer.WriteInt32(VoidCount);
            writer.WriteDecimal(VoidTotal);
        }

        #endregion
    }
}
