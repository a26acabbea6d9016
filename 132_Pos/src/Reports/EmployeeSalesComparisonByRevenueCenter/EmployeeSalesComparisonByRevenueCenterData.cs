/*
 * Models the employee sales comparison by revenue center report as a nested tree and serializes it
 * through IReader and IWriter. The root holds a total, locations keyed by Guid and a list of
 * Fraction quantities. Each location holds revenue centers keyed by int, each revenue center holds
 * dates keyed by DateTime, and each date holds employees keyed by int. Every level carries its own
 * Amount and Quantities. Write at each level puts out scalars and count-prefixed collections and
 * hands children to WriteObject, which reaches the child's explicit ISerialize.Write. Read
 * rebuilds the same shape through ReadObject in the same order.
 */
using Syrator.Foundation;
using Pos.MathEntities;
using System;
using System.Collections.Generic;
namespace Pos.Reports.EmployeeSalesComparisonByRevenueCenter
{
    /// <summary>
    /// Root of the tree and listed in a SerializeDerived attribute on ReportData. After the base
    /// fields, its stream holds the amount, then Guid and location pairs, then quantities.
    /// </summary>
    public class EmployeeSalesComparisonByRevenueCenterData : ReportData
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
        /// EmployeeSalesComparisonByRevenueCenter
        /// </summary>
        public EmployeeSalesComparisonByRevenueCenterData()
            : base()
        {
            // Empty collections let a new instance serialize as two zero counts without a null
            // check in Write.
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
			// Base fields come first, matching the base.Write call at the start of Write.
			base.Read(reader);
            this.Amount = reader.ReadDecimal();

            int locationsCount = reader.ReadInt32();
            // Read rebuilds Locations from the stored count instead of adding to the existing
            // entries.
            Locations = new Dictionary<Guid, ReportLocation>(locationsCount);
            for (int i = 0; i < locationsCount; i++)
            {
                Guid locationKey = reader.ReadGuid();
                ReportLocation location = reader.ReadObject<ReportLocation>();

                // Add throws on a repeated Guid. Write puts out dictionary keys, so its own output
                // has none.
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

            // The count comes before the pairs so Read knows how many Guid and ReportLocation
            // pairs to consume.
            writer.WriteInt32(this.Locations.Count);
            foreach (var kvp in this.Locations)
            {
                writer.WriteGuid(kvp.Key);
                writer.WriteObject(kvp.Value);
            }

            writer.WriteInt32(this.Quantities.Count);
            foreach (Fraction quantity in this.Quantities)
            {
                writer.WriteObject(quantity);
            }
        }

        #endregion
    }

    /// <summary>
    /// One location in the report: its total, name, quantities and revenue centers keyed by int,
    /// serialized in that order.
    /// </summary>
    public class ReportLocation : ISerialize
    {
        public decimal Amount { get; set; }
        public string Name { get; set; }
        public List<Fraction> Quantities { get; set; }
        public Dictionary<int, ReportRevenueCenter> RevenueCenters { get; set; }


        /// <summary>
        /// Name is left unset here. The collections start empty so Write can take their counts.
        /// </summary>
        public ReportLocation()
        {
            Quantities = new List<Fraction>();
            this.RevenueCenters = new Dictionary<int, ReportRevenueCenter>();
        }

        #region Read/Write Method

        /// <summary>
        /// The field order here (amount, name, quantities, revenue centers) must match
        /// ISerialize.Write below exactly. Reading a field out of turn would misalign every value
        /// read after it.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.Amount = reader.ReadDecimal();
            this.Name = reader.ReadString();

            int quantitiesCount = reader.ReadInt32();
            this.Quantities = new List<Fraction>(quantitiesCount);
            for (int i = 0; i < quantitiesCount; ++i)
            {
                Fraction fraction = reader.ReadObject<Fraction>();
                this.Quantities.Add(fraction);
            }

            // Each revenue center is stored as an int key followed by its object.
            int revenueCenterCount = reader.ReadInt32();
            this.RevenueCenters = new Dictionary<int, ReportRevenueCenter>(revenueCenterCount);
            for(int i = 0; i < revenueCenterCount; ++i)
            {
                int revenueCenterKey = reader.ReadInt32();
                ReportRevenueCenter revenueCenterValue = reader.ReadObject<ReportRevenueCenter>();
                this.RevenueCenters.Add(revenueCenterKey, revenueCenterValue);
            }
        }

        /// <summary>
        /// Mirrors Read field for field. This explicit interface implementation is reached through
        /// WriteObject from the owning collection.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDecimal(this.Amount);
            writer.WriteString(this.Name);

            writer.WriteInt32(this.Quantities.Count);
            foreach (Fraction fraction in this.Quantities)
            {
                writer.WriteObject(fraction);
            }

            writer.WriteInt32(this.RevenueCenters.Count);
            foreach (KeyValuePair<int, ReportRevenueCenter> kvpRevenueCenter in this.RevenueCenters)
            {
                var revenueCenterKey = kvpRevenueCenter.Key;
                writer.WriteInt32(revenueCenterKey);

                var revenueCenterValue = kvpRevenueCenter.Value;
                writer.WriteObject(revenueCenterValue);
            }
        }

        #endregion
    }

    /// <summary>
    /// One revenue center within a location: total, dates keyed by DateTime, name and quantities.
    /// </summary>
    public class ReportRevenueCenter : ISerialize
    {
        public decimal Amount { get; set; }
        public Dictionary<DateTime, ReportRevenueCenterDate> Dates { get; set; }
        public string Name { get; set; }
        public List<Fraction> Quantities { get; set; }

        public ReportRevenueCenter()
        {
            Dates = new Dictionary<DateTime, ReportRevenueCenterDate>();
            Quantities = new List<Fraction>();
        }

        #region Read/Write Method

        /// <summary>
        /// Unlike ReportLocation, this type reads Dates before Name, following its own Write. The
        /// two classes' layouts are not interchangeable.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.Amount = reader.ReadDecimal();

            int reportRevenueCenterDatesCount = reader.ReadInt32();
            this.Dates = new Dictionary<DateTime, ReportRevenueCenterDate>(reportRevenueCenterDatesCount);
            for (int i = 0; i < reportRevenueCenterDatesCount; ++i)
            {
                // Each date entry is a DateTime key followed by its ReportRevenueCenterDate, which
                // also serializes its own BusinessDate separately from this key.
                var dateKey = reader.ReadDateTime();
                var dateValue = reader.ReadObject<ReportRevenueCenterDate>();
                this.Dates.Add(dateKey, dateValue);
            }

            this.Name = reader.ReadString();

            int quantityCount = reader.ReadInt32();
            this.Quantities = new List<Fraction>(quantityCount);
            for (int i = 0; i < quantityCount; ++i)
            {
                Fraction fraction = reader.ReadObject<Fraction>();
                this.Quantities.Add(fraction);
            }
        }

        /// <summary>
        /// Writes the amount, the count-prefixed dates, the name, then the count-prefixed
        /// quantities, which is the order Read expects.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDecimal(this.Amount);

            writer.WriteInt32(this.Dates.Count);
            foreach (var kvpReportRevenueCenterDate in Dates)
            {
                var dateKey = kvpReportRevenueCenterDate.Key;
                writer.WriteDateTime(dateKey);

                var dateValue = kvpReportRevenueCenterDate.Value;
                writer.WriteObject(dateValue);
            }

            writer.WriteString(this.Name);

            writer.WriteInt32(this.Quantities.Count);
            foreach(Fraction quantityValue in this.Quantities)
            {
                writer.WriteObject(quantityValue);
            }
        }

        #endregion
    }

    /// <summary>
    /// One business date within a revenue center: total, the date itself, employees keyed by int
    /// and quantities.
    /// </summary>
    public class ReportRevenueCenterDate : ISerialize
    {
        public decimal Amount { get; set; }
        public DateTime BusinessDate { get; set; }
        public Dictionary<int, ReportRevenueCenterDateEmployee> Employees { get; set; }
        public List<Fraction> Quantities { get; set; }

        public ReportRevenueCenterDate()
        {
            Employees = new Dictionary<int, ReportRevenueCenterDateEmployee>();
            Quantities = new List<Fraction>();
        }

        #region Read/Write Method

        void ISerialize.Read(IReader reader)
        {
            this.Amount = reader.ReadDecimal();
            // BusinessDate is read right after Amount, the second value ISerialize.Write puts out.
            this.BusinessDate = reader.ReadDateTime();

            int reportRevenueCenterDateEmployeesCount = reader.ReadInt32();
            this.Employees = new Dictionary<int, ReportRevenueCenterDateEmployee>(reportRevenueCenterDateEmployeesCount);
            for(int i = 0; i < reportRevenueCenterDateEmployeesCount; ++i)
            {
                var employeeKey = reader.ReadInt32();
                var employeeValue = reader.ReadObject<ReportRevenueCenterDateEmployee>();
                this.Employees.Add(employeeKey, employeeValue);
            }

            int quantityCount = reader.ReadInt32();
            this.Quantities = new List<Fraction>(quantityCount);
            for (int i = 0; i < quantityCount; ++i)
            {
                Fraction fraction = reader.ReadObject<Fraction>();
                this.Quantities.Add(fraction);
            }
        }

        /// <summary>
        /// Mirrors Read: amount, business date, count-prefixed employee pairs, then count-prefixed
        /// quantities.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDecimal(this.Amount);
            writer.WriteDateTime(this.BusinessDate);

            writer.WriteInt32(this.Employees.Count);
            foreach(KeyValuePair<int, ReportRevenueCenterDateEmployee> kvp in Employees)
            {
                var keyEmployee = kvp.Key;
                writer.WriteInt32(keyEmployee);

                var valueEmployee = kvp.Value;
                writer.WriteObject(valueEmployee);
            }

            writer.WriteInt32(this.Quantities.Count);
            foreach (Fraction quantityValue in this.Quantities)
            {
                writer.WriteObject(quantityValue);
            }
        }

        #endregion
    }

    /// <summary>
    /// Leaf of the tree: an employee's total, name and quantities for one date, with no child
    /// collections.
    /// </summary>
    public class ReportRevenueCenterDateEmployee : ISerialize
    {
        public decimal Amount { get; set; }
        public string Name { get; set; }
        public List<Fraction> Quantities { get; set; }

        public ReportRevenueCenterDateEmployee()
        {
            Quantities = new List<Fraction>();
        }

        #region Read/Write Method

        /// <summary>
        /// Reads the amount, the name, then a list of fractions sized from the stored count.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.Amount = reader.ReadDecimal();
            this.Name = reader.ReadString();

            int quantityCount = reader.ReadInt32();
            this.Quantities = new List<Fraction>(quantityCount);
            for (int i = 0; i < quantityCount; ++i)
            {
                Fraction fraction = reader.ReadObject<Fraction>();
                this.Quantities.Add(fraction);
            }
        }

        /// <summary>
        /// Writes the same three fields in the order Read consumes them.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDecimal(this.Amount);
            writer.WriteString(this.Name);

            writer.WriteInt32(this.Quantities.Count);
            foreach (Fraction quantityValue in this.Quantities)
            {
                writer.WriteObject(quantityValue);
            }
        }

        #endregion
    }
}
