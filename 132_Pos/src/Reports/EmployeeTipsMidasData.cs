/*
 * Serializes the declared tips report as a two-level map of employees to business dates to
 * EmployeeTipDetail sales and tip amounts. Each map is written as its count followed by key and
 * value pairs, and each value writes its own fields through its nested Read and Write. The
 * employee id and the business date used as keys are also stored inside the values. Nothing here
 * checks that the two copies agree.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>
    /// Data for the declared tips report. Has an enumeration of employee id -> EmployeeTips.
    /// </summary>
    public class DeclaredTipsData : ReportData
    {
        public Dictionary<int, EmployeeTips> Tips { get; set; }
        public DeclaredTipsData()
        {
            Tips = new Dictionary<int, EmployeeTips>();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            int count = reader.ReadInt32();
            // Rebuilds the dictionary with the stored count as its capacity, replacing the one
            // from the constructor; a negative count makes the constructor throw.
            Tips = new Dictionary<int, EmployeeTips>(count);
            for (int index = 0; index < count; ++index)
            {
                int employeeId = reader.ReadInt32();
                EmployeeTips tip = reader.ReadObject<EmployeeTips>();
                // Add throws on a repeated employee id, so a stream holding the same key twice
                // fails instead of keeping the last entry.
                Tips.Add(employeeId, tip);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(Tips.Count);
            foreach (KeyValuePair<int, EmployeeTips> kvp in Tips)
            {
                int employeeId = kvp.Key;
                writer.WriteInt32(employeeId);
                EmployeeTips tip = kvp.Value;
                writer.WriteObject(tip);
            }
        }
    }
    /// <summary>
    /// Tips of one employee. Has a name, an id, and an enumeration of business date -> EmployeeTipDetail
    /// </summary>
    [XmlSerializeIgnore]
    public class EmployeeTips : ISerialize
    {
        public string EmployeeName { get; set; }
        public int EmployeeId { get; set; }

        /// <summary>
        /// Read replaces this dictionary wholesale, so a reference held to the old one no longer
        /// reflects this object.
        /// </summary>
        public Dictionary<DateTime, EmployeeTipDetail> Details { get; set; }

        public EmployeeTips()
        {
            Details = new Dictionary<DateTime, EmployeeTipDetail>();
        }

        void ISerialize.Read(IReader reader)
        {
            EmployeeName = reader.ReadString();
            EmployeeId = reader.ReadInt32();
            // The date map follows the name and id, and its count comes first: two dates give 2,
            // date, detail, date, detail.
            int count = reader.ReadInt32();
            Details = new Dictionary<DateTime, EmployeeTipDetail>(count);
            for (int index = 0; index < count; ++index)
            {
                DateTime businessDate = reader.ReadDateTime();
                EmployeeTipDetail detail = reader.ReadObject<EmployeeTipDetail>();
                Details.Add(businessDate, detail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(EmployeeName);
            writer.WriteInt32(EmployeeId);
            writer.WriteInt32(Details.Count);
            foreach (KeyValuePair<DateTime, EmployeeTipDetail> kvp in Details)
            {
                DateTime businessDate = kvp.Key;
                // The date key is written before the detail, which writes its own BusinessDate
                // again.
                writer.WriteDateTime(businessDate);
                EmployeeTipDetail detail = kvp.Value;
                writer.WriteObject(detail);
            }
        }
    }

    /// <summary>
    /// Tip detail of one employee for one business date.
    /// </summary>
    [XmlSerializeIgnore]
    public class EmployeeTipDetail : ISerialize
    {
        public DateTime BusinessDate { get; set; }
        public decimal GrossSales {get;set;}
        public decimal NetSales {get;set;}
        public decimal NonCashTips {get;set;}
        public decimal DeclaredTips { get; set; }
        void ISerialize.Read(IReader reader)
        {
            BusinessDate = reader.ReadDateTime();
            GrossSales = reader.ReadDecimal();
            NetSales = reader.ReadDecimal();
            NonCashTips = reader.ReadDecimal();
            DeclaredTips = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(BusinessDate);
            writer.WriteDecimal(GrossSales);
            writer.WriteDecimal(NetSales);
            writer.WriteDecimal(NonCashTips);
            writer.WriteDecimal(DeclaredTips);
        }
    }
}
