/*
 * One item's entry in an employee sales comparison by item: a total amount, a name, a list of
 * Fraction quantities and a per-date breakdown of ReportItemDate objects keyed by DateTime.
 * Serialisation is binary with no field names. Each collection is written as an Int32 count
 * followed by its entries, and Read rebuilds new collections sized from those counts.
 */
using Syrator.Foundation;
using Pos.MathEntities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Reports.EmployeeSalesComparisonByItem
{
    public class ReportItem : ISerialize
    {
        #region Properties
        public decimal Amount { get; set; }

        public Dictionary<DateTime, ReportItemDate> Dates { get; set; }

        public string Name { get; set; }

        public List<Fraction> Quantities { get; set; }
        #endregion


        public ReportItem()
        {
            // A new instance has empty collections, which Write relies on because it reads Count
            // on each of them.
            Dates = new Dictionary<DateTime, ReportItemDate>();
            Quantities = new List<Fraction>();
        }

        #region Serialization
        void ISerialize.Read(IReader reader)
        {
            Amount = reader.ReadDecimal();

            var dateCount = reader.ReadInt32();
            Dates = new Dictionary<DateTime, ReportItemDate>(dateCount);
            for (var i = 0; i < dateCount; i++)
            {
                // Each date entry is its DateTime key followed by the nested ReportItemDate
                // object. A key that repeats in the stream makes Dictionary.Add throw.
                var date = reader.ReadDateTime();
                var reportItemDate = reader.ReadObject<ReportItemDate>();
                Dates.Add(date, reportItemDate);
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

            writer.WriteInt32(Dates.Count);
            // Entries are written in the dictionary's enumeration order, and Read rebuilds by key,
            // so it does not depend on that order.
            foreach (var i in Dates)
            {
                var date = i.Key;
                writer.WriteDateTime(date);

                var reportItemDate = i.Value;
                writer.WriteObject(reportItemDate);
            }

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
