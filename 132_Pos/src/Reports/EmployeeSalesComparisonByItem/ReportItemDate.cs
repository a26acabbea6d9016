/*
 * Holds one date's figures within a ReportItem: amount, business date, Fraction quantities and the
 * contributing employees keyed by an Int32 employee id. Binary serialisation writes the amount and
 * business date, then the employee map as a count plus id/object pairs, then the quantities as a
 * count plus Fraction objects. Read must consume exactly that sequence.
 */
using Syrator.Foundation;
using Pos.MathEntities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Reports.EmployeeSalesComparisonByItem
{
    public class ReportItemDate : ISerialize
    {
        #region Properties
        public decimal Amount { get; set; }

        public DateTime BusinessDate { get; set; }

        public Dictionary<int, ReportItemDateEmployee> Employees { get; set; }

        public List<Fraction> Quantities { get; set; }
        #endregion


        public ReportItemDate()
        {
            // A new instance has empty collections, which Write relies on when it reads their
            // Count.
            Employees = new Dictionary<int, ReportItemDateEmployee>();
            Quantities = new List<Fraction>();
        }

        #region Serialization
        void ISerialize.Read(IReader reader)
        {
            Amount = reader.ReadDecimal();

            BusinessDate = reader.ReadDateTime();

            var employeeCount = reader.ReadInt32();
            Employees = new Dictionary<int, ReportItemDateEmployee>(employeeCount);
            for (var i = 0; i < employeeCount; i++)
            {
                // Each employee record is its id followed by the nested ReportItemDateEmployee.
                // For a map of two employees the stream holds 2, id, object, id, object, and a
                // duplicate id makes Dictionary.Add throw.
                var employeeId = reader.ReadInt32();
                var employee = reader.ReadObject<ReportItemDateEmployee>();
                Employees.Add(employeeId, employee);
            }

            var quantityCount = reader.ReadInt32();
            // The list is allocated with the read count as its capacity. A count of 0 gives an
            // empty list, and the loop body never runs.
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
            writer.WriteDateTime(BusinessDate);

            writer.WriteInt32(Employees.Count);
            foreach (var i in Employees)
            {
                var employeeId = i.Key;
                writer.WriteInt32(employeeId);

                var employee = i.Value;
                writer.WriteObject(employee);
            }

            writer.WriteInt32(Quantities.Count);
            foreach (var i in Quantities)
            {
                writer.WriteObject(i);
            }
        }
        #endregion
    }
}
