/*
 * Carries the employee sales comparison by item report as a sales total, locations keyed by Guid
 * and a list of Fraction quantities, and moves it through an IReader and IWriter after the
 * ReportData base fields. Write puts out the amount, then the count-prefixed Guid and location
 * pairs, then the count-prefixed fractions. Read consumes the same fields in the same order, so a
 * change to either method must be mirrored in the other.
 */
using Syrator.Foundation;
using Pos.MathEntities;
using System;
using System.Collections.Generic;

namespace Pos.Reports.EmployeeSalesComparisonByItem
{
	/// <summary>
	/// Class that serializes the data for the Employee Sales Comparison by Item report.
	/// </summary>
	public class EmployeeSalesComparisonByItemData : ReportData
	{
        /// <summary>
        /// The total of sales.
        /// </summary>
        public decimal Amount { get; set; }
        /// <summary>
        /// List of locations.
        /// </summary>
        public Dictionary<Guid, ReportLocation> Locations { get; set; }
        /// <summary>
        /// List of quantities.
        /// </summary>
        public List<Fraction> Quantities { get; set; }

        /// <summary>
        /// EmployeeSalesComparisonByItemData
        /// </summary>
        public EmployeeSalesComparisonByItemData()
            : base()
        {
            // Both collections start empty rather than null, so a fresh instance writes two zero
            // counts and Write can take Count without a check.
            Locations = new Dictionary<Guid, ReportLocation>();
            Quantities = new List<Fraction>();
        }

        #region Read/Write Methods

        /// <summary>
		/// Deserialize the object.
		/// </summary>
		/// <param name="reader"></param>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
            this.Amount = reader.ReadDecimal();

            int locationsCount = reader.ReadInt32();
            // Read replaces the collections instead of appending to them, sizing each from the
            // count stored in the stream.
            Locations = new Dictionary<Guid, ReportLocation>(locationsCount);
            for (int i = 0; i < locationsCount; i++)
            {
                Guid locationKey = reader.ReadGuid();
                ReportLocation location = reader.ReadObject<ReportLocation>();

                // Add throws on a repeated Guid. A stream produced by Write holds each key once,
                // because the keys come from a dictionary.
                this.Locations.Add(locationKey, location);
            }
            int quantitiesCount = reader.ReadInt32();
            this.Quantities = new List<Fraction>(quantitiesCount);
            for (int j = 0; j < quantitiesCount; j++)
            {
                Fraction fraction = reader.ReadObject<Fraction>();
                this.Quantities.Add(fraction);
            }
        }

        /// <summary>
		/// Serialize the object.
		/// </summary>
		/// <param name="writer"></param>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
            writer.WriteDecimal(this.Amount);
            writer.WriteInt32(Locations.Count);
            foreach (KeyValuePair<Guid, ReportLocation> kvp in Locations)
            {
                writer.WriteGuid(kvp.Key);
                writer.WriteObject(kvp.Value);
            }

            writer.WriteInt32(Quantities.Count);
            foreach (Fraction fraction in Quantities)
            {
                writer.WriteObject(fraction);
            }
		}

        #endregion
    }
}
