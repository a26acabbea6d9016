/*
 * Serializes the forecasted product mix report. After the base report fields come six week start
 * dates, then a ForecastedProductMixDetails dictionary keyed by item id. Each
 * ForecastedProductMixDetail carries an item id and name, five lists of Fraction quantities (one
 * per week) and a double forecast. Every list is written as its own count followed by its
 * elements, so the five weeks can hold different numbers of quantities. Read consumes values in
 * exactly the order Write produces them, so a change to one method must be matched in the other.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Syrator.Foundation;
using Pos.MathEntities;

namespace Pos.Reports
{
    /// <summary>
    /// Data for the forecasted product mix report. Has the week start dates and an enumeration of item id -> ForecastedProductMixDetail.
    /// </summary>
    [XmlSerializeIgnore]
    public class ForecastedProductMixData : ReportData
    {
        /// <summary>
        /// The six dates are written right after the base fields and before Details, in this
        /// declared order.
        /// </summary>
        public DateTime ForecastedWeekStartDate { get; set; }
        public DateTime Week1StartDate { get; set; }
        public DateTime Week2StartDate { get; set; }
        public DateTime Week3StartDate { get; set; }
        public DateTime Week4StartDate { get; set; }
        public DateTime Week5StartDate { get; set; }
        /// <summary>
        /// Read replaces Details with the object read from the stream.
        /// </summary>
        public ForecastedProductMixDetails Details { get; set; }
        public ForecastedProductMixData()
        {
            Details = new ForecastedProductMixDetails();
        }

        /// <summary>
        /// Only Details is set here; the six week dates keep default(DateTime) until assigned or
        /// read.
        /// </summary>
        public ForecastedProductMixData(ForecastedProductMixDetails details)
        {
            Details = details;
            
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            ForecastedWeekStartDate = reader.ReadDateTime();
            Week1StartDate = reader.ReadDateTime();
            Week2StartDate = reader.ReadDateTime();
            Week3StartDate = reader.ReadDateTime();
            Week4StartDate = reader.ReadDateTime();
            Week5StartDate = reader.ReadDateTime();
            Details      = reader.ReadObject<ForecastedProductMixDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteDateTime(ForecastedWeekStartDate);
            writer.WriteDateTime(Week1StartDate);
            writer.WriteDateTime(Week2StartDate);
            writer.WriteDateTime(Week3StartDate);
            writer.WriteDateTime(Week4StartDate);
            writer.WriteDateTime(Week5StartDate);
            writer.WriteObject(Details);
        }
    }

    /// <summary>
    /// Detail for the ForecastedProductMixData report. Holds the quantities of five weeks and the forecast for one item.
    /// </summary>
    [XmlSerializeIgnore]
    public class ForecastedProductMixDetail : ISerialize
    {
        /// <summary>
        /// ItemId is also the key under which the detail sits in ForecastedProductMixDetails; the
        /// two are written separately and nothing here makes them match.
        /// </summary>
        public int ItemId { get; set; }
        public string ItemName { get; set; }
        
        public List<Fraction> Week1Quantities { get; set; }
        public List<Fraction> Week2Quantities { get; set; }
        public List<Fraction> Week3Quantities { get; set; }
        public List<Fraction> Week4Quantities { get; set; }
        public List<Fraction> Week5Quantities { get; set; }
        public double Forecast { get; set; }

        /// <summary>
        /// All five lists start empty so Write can take their Count; Write needs them non-null.
        /// </summary>
        public ForecastedProductMixDetail()
        {
            Week1Quantities = new List<Fraction>();
            Week2Quantities = new List<Fraction>();
            Week3Quantities = new List<Fraction>();
            Week4Quantities = new List<Fraction>();
            Week5Quantities = new List<Fraction>();
            
        }

        void ISerialize.Read(IReader reader)
        {
            ItemId = reader.ReadInt32();
            ItemName = reader.ReadString();
            // Each week list is replaced with a new one sized to its stored count rather than
            // cleared, so the lists from the constructor are dropped.
            int count = reader.ReadInt32();
            Week1Quantities = new List<Fraction>(count);
            for (int index = 0; index < count; ++index)
            {
                // Each Fraction is read as a nested object, so its own layout decides how many
                // values each quantity takes in the stream.
                Fraction quantity = reader.ReadObject<Fraction>();
                Week1Quantities.Add(quantity);
            }
            count = reader.ReadInt32();
            Week2Quantities = new List<Fraction>(count);
            for (int index = 0; index < count; ++index)
            {
                Fraction quantity = reader.ReadObject<Fraction>();
                Week2Quantities.Add(quantity);
            }
            
            count = reader.ReadInt32();
            Week3Quantities = new List<Fraction>(count);
            for (int index = 0; index < count; ++index)
            {
                Fraction quantity = reader.ReadObject<Fraction>();
                Week3Quantities.Add(quantity);
            }
            count = reader.ReadInt32();
            Week4Quantities = new List<Fraction>(count);
            for (int index = 0; index < count; ++index)
            {
                Fraction quantity = reader.ReadObject<Fraction>();
                Week4Quantities.Add(quantity);
            }
            count = reader.ReadInt32();
            Week5Quantities = new List<Fraction>(count);
            for (int index = 0; index < count; ++index)
            {
                Fraction quantity = reader.ReadObject<Fraction>();
                Week5Quantities.Add(quantity);
            }
            // Forecast is the last value of the record, read as a double after all five week
            // lists.
            Forecast = reader.ReadDouble();
        }
        
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(ItemId);
            writer.WriteString(ItemName);
            // Example: Week1 with three quantities and Week2 empty write 3 and three Fraction
            // objects, then 0, with no elements for Week2 before Week3's count.
            writer.WriteInt32(Week1Quantities.Count);
            foreach (Fraction quantity in Week1Quantities)
            {
                writer.WriteObject(quantity);
            }
            writer.WriteInt32(Week2Quantities.Count);
            foreach (Fraction quantity in Week2Quantities)
            {
                writer.WriteObject(quantity);
            }
            writer.WriteInt32(Week3Quantities.Count);
            foreach (Fraction quantity in Week3Quantities)
            {
                writer.WriteObject(quantity);
            }
            writer.WriteInt32(Week4Quantities.Count);
            foreach (Fraction quantity in Week4Quantities)
            {
                writer.WriteObject(quantity);
            }
            writer.WriteInt32(Week5Quantities.Count);
            foreach (Fraction quantity in Week5Quantities)
            {
                writer.WriteObject(quantity);
            }
            writer.WriteDouble(Forecast);
        }
    }

    /// <summary>
    /// Forecasted product mix details. An enumeration of item id -> ForecastedProductMixDetail
    /// </summary>
    public sealed class ForecastedProductMixDetails : Dictionary<int, ForecastedProductMixDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            for (int index = 0; index < count; ++index)
            {
                int itemId = reader.ReadInt32();
                ForecastedProductMixDetail detail = reader.ReadObject<ForecastedProductMixDetail>();
                // Add throws on a repeated item id, so duplicate keys in the stream stop the read.
                Add(itemId, detail);
            }
            
        }

        void ISerialize.Write(IWriter writer)
        {
            // Writes the entry count, then each item id followed by its detail, in the
            // dictionary's enumeration order.
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, ForecastedProductMixDetail> kvp in this)
            {
                int itemId = kvp.Key;
                writer.WriteInt32(itemId);
                ForecastedProductMixDetail detail = kvp.Value;
                writer.WriteObject(detail);
            }
        }
    }


}
