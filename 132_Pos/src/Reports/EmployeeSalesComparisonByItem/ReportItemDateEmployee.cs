/*
 * The innermost level of the comparison report: one employee's amount, name and Fraction
 * quantities for an item on a date. It is serialised in binary as the amount, the name, then a
 * count-prefixed list of quantities.
 */
using Syrator.Foundation;
using Pos.MathEntities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Reports.EmployeeSalesComparisonByItem
{
    public class ReportItemDateEmployee : ISerialize
    {
        #region Properties
        public decimal Amount { get; set; }

        public string Name { get; set; }

        public List<Fraction> Quantities { get; set; }
        #endregion


        public ReportItemDateEmployee()
        {
            Quantities = new List<Fraction>();
        }


        #region Serialization
        void ISerialize.Read(IReader reader)
        {
            Amount = reader.ReadDecimal();

            Name = reader.ReadString();

            var quantityCount = reader.ReadInt32();
            // Read replaces the list rather than appending, so reading into a used instance
            // discards its earlier quantities.
            Quantities = new List<Fraction>(quantityCount);
            for (var i = 0; i < quantityCount; i++)
            {
                var quantity = reader.ReadObject<Fraction>();
                Quantities.Add(quantity);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDecimal(Amount);

            writer.WriteString(Name);

            // The count must precede the quantities, because Read sizes its loop from it.
            writer.WriteInt32(Quantities.Count);
            foreach (var i in Quantities)
            {
                writer.WriteObject(i);
            }
        }
        #endregion
    }
}
