/*
 * Holds a surcharge on an order together with its own tax lines, and totals those taxes two ways:
 * by numeric tax id, and by a display-name group resolved against a tax lookup.
 * TaxTotalsByTypeAndDisplayName builds on TaxTotalsByType, so both reflect the current Taxes
 * collection. The constructor gives Taxes an empty collection, Read replaces it with the stored
 * one, and fields are written and read in one fixed order.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Pos.Reporting;

namespace Pos.Historical
{
    public class HistoricalSurcharge : ISerialize
    {
        public int SurchargeId { get; set; }

        public int OrderSurchargeId { get; set; }
        public decimal Amount { get; set; }
        public bool IsSystemApplied { get; set; }
        public int EmployeeId { get; set; }
        public int ApproverEmployeeId { get; set; }
        public HistoricalOrderSurchargeTaxes Taxes { get; set; }
        [SerializeNull] public string Name { get; set; }


        /// <summary>
        /// Sums Amount per TaxId over Taxes. For example, two lines with TaxId 4 of 0.50 and 0.25
        /// give the entry 4 → 0.75. Empty Taxes yields an empty dictionary.
        /// </summary>
        public Dictionary<int, decimal> TaxTotalsByType()
        {
            Dictionary<int, decimal> typeToTotal = new Dictionary<int, decimal>();
            foreach (HistoricalOrderSurchargeTax tax in this.Taxes)
            {
                if (typeToTotal.ContainsKey(tax.TaxId))
                {
                    typeToTotal[tax.TaxId] += tax.Amount;
                }
                else
                {
                    typeToTotal[tax.TaxId] = tax.Amount;
                }
            }

            return typeToTotal;
        }

        /// <summary>
        /// Groups the per-id totals by tax name, case-insensitively through lowercasing. Ids
        /// missing from stateTaxes are skipped, so their amounts are dropped from the result.
        /// </summary>
        public Dictionary<string, AmountGroup> TaxTotalsByTypeAndDisplayName(Taxes stateTaxes)
        {
            Dictionary<int, decimal> taxTotalsByType = TaxTotalsByType();
            Dictionary<string, AmountGroup> returnValue = new Dictionary<string, AmountGroup>();

            foreach (KeyValuePair<int, decimal> kvp in taxTotalsByType)
            {
                if (!stateTaxes.TryGetValue(kvp.Key, out Tax taxType))
                {
                    continue;
                }

                // Uses DisplayName unless it is blank or whitespace, and otherwise falls back to
                // Name. Two tax ids whose names match after lowercasing, such as "VAT" and "vat",
                // add into one group whose Name is the first one encountered.
                string name = string.IsNullOrWhiteSpace(taxType.DisplayName) ? taxType.Name : taxType.DisplayName;
                string groupId = name.ToLower();

                if (!returnValue.TryGetValue(groupId, out AmountGroup taxGroup))
                {
                    taxGroup = new AmountGroup { Name = name, Id = groupId };
                    returnValue.Add(groupId, taxGroup);
                }

                taxGroup.Amount += kvp.Value;
            }

            return returnValue;
        }

        public HistoricalSurcharge()
        {
            // Starts with an empty tax collection so TaxTotalsByType can enumerate before any
            // Read.
            this.Taxes = new HistoricalOrderSurchargeTaxes();
        }

        void ISerialize.Read(IReader reader)
        {
            this.SurchargeId = reader.ReadInt32();
            this.OrderSurchargeId = reader.ReadInt32();
            this.Amount = reader.ReadDecimal();
            this.IsSystemApplied = reader.ReadBoolean();
            this.EmployeeId = reader.ReadInt32();
            this.ApproverEmployeeId = reader.ReadInt32();
            this.Taxes = reader.ReadObject<HistoricalOrderSurchargeTaxes>();
            this.Name = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.SurchargeId);
            writer.WriteInt32(this.OrderSurchargeId);
            writer.WriteDecimal(this.Amount);
            writer.WriteBoolean(IsSystemApplied);
            writer.WriteInt32(this.EmployeeId);
            writer.WriteInt32(this.ApproverEmployeeId);
            writer.WriteObject(this.Taxes);
            writer.WriteStringNull(this.Name);
        }
    }
}
