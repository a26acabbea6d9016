/*
 * Top of the comparison report tree: one location's amount, name and Fraction quantities plus its
 * items keyed by an Int32 item id. Each item holds its dates, and each date holds its employees.
 * Writing a location writes each item through WriteObject, so the nested levels sit inside this
 * stream in the order shown.
 */
using Syrator.Foundation;
using Pos.MathEntities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Reports.EmployeeSalesComparisonByItem
{
    public class ReportLocation : ISerialize
    {
        #region Properties
        public decimal Amount { get; set; }

        public Dictionary<int, ReportItem> Items { get; set; }

        public string Name { get; set; }

        public List<Fraction> Quantities { get; set; }
        #endregion


        public ReportLocation()
        {
            Items = new Dictionary<int, ReportItem>();
            Quantities = new List<Fraction>();
        }

        #region Serialization
        void ISerialize.Read(IReader reader)
        {
            Amount = reader.ReadDecimal();

            var itemCount = reader.ReadInt32();
            Items = new Dictionary<int, ReportItem>(itemCount);
            for (var i = 0; i < itemCount; i++)
            {
                // Items arrive as a count, then an item id and a ReportItem for each entry. A
                // duplicate id makes Dictionary.Add throw.
                var itemId = reader.ReadInt32();
                var item = reader.ReadObject<ReportItem>();
                Items.Add(itemId, item);
            }

            Name = reader.ReadString();

            var quantityCount = reader.ReadInt32();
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

            writer.WriteInt32(Items.Count);
            foreach (var i in Items)
            {
                var itemId = i.Key;
                writer.WriteInt32(itemId);

                var item = i.Value;
                writer.WriteObject(item);
            }

            // Name sits between the items and the quantities, so Read must take it at the same
            // point.
            writer.WriteString(Name);

            writer.WriteInt32(Quantities.Count);
            foreach (var i in Quantities)
            {
                writer.WriteObject(i);
            }
        }
        #endregion
    }
}
