/*
 * Serializes the edited shifts report. EditedShiftsData writes the base report fields and then an
 * EditedShiftDetails list, which stores a count followed by one EditedShiftDetail per entry. Each
 * detail is a flat record of seventeen values for one shift edit: the shift and its times, the
 * edited field with its old and new values, who made the edit and when, and the pay period. Read
 * and Write list the values in the same order with matching types. Nothing in the stream names a
 * field, so reordering or retyping one side alone shifts every later value.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Reports
{
    public class EditedShiftsData : ReportData
    {
        public EditedShiftDetails Details { get; set; }

        public EditedShiftsData()
        {
            this.Details = new EditedShiftDetails();
        }
        /// <summary>
        /// Keeps the given list by reference, so later changes to that list show up in this report.
        /// </summary>
        public EditedShiftsData(EditedShiftDetails details)
        {
            this.Details = details; 
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this.Details = reader.ReadObject<EditedShiftDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(this.Details);
        }
    }

    [XmlSerializeIgnore]
    public class EditedShiftDetail : ISerialize
    {
        public Guid ShiftId { get; set; }
        public DateTime BusinessDate { get; set; }
        public string EmployeeName { get; set; }
        public bool Deleted { get; set; }
        public string Job { get; set; }
        public DateTime ClockIn { get; set; }
        public DateTime ClockOut { get; set; }
        /// <summary>
        /// Hours is stored as its own value; nothing here derives it from ClockIn and ClockOut.
        /// </summary>
        public decimal Hours { get; set; }
        public string Field { get; set; }
        public string EditBy { get; set; }
        public DateTime EditTime { get; set; }
        public string Reason { get; set; }
        /// <summary>
        /// The before and after values of Field are kept as strings, so a reader of this record
        /// gets text rather than typed values.
        /// </summary>
        public string OriginalValue { get; set; }
        public string NewValue { get; set; }
        public int PayPeriodNumber { get; set; }
        public DateTime PayPeriodStart { get; set; }
        public DateTime PayPeriodEnd { get; set; }

        void ISerialize.Read(IReader reader)
        {
            this.ShiftId = reader.ReadGuid();
            this.BusinessDate = reader.ReadDateTime();
            this.EmployeeName = reader.ReadString();
            this.Deleted = reader.ReadBoolean();
            this.Job = reader.ReadString();
            this.ClockIn = reader.ReadDateTime();
            this.ClockOut = reader.ReadDateTime();
            this.Hours = reader.ReadDecimal();
            this.Field = reader.ReadString();
            this.EditBy = reader.ReadString();
            this.EditTime = reader.ReadDateTime();
            this.Reason = reader.ReadString();
            this.OriginalValue = reader.ReadString();
            this.NewValue = reader.ReadString();
            this.PayPeriodNumber = reader.ReadInt32();
            this.PayPeriodStart = reader.ReadDateTime();                           
            this.PayPeriodEnd = reader.ReadDateTime();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteGuid(this.ShiftId);
            writer.WriteDateTime(this.BusinessDate);
            writer.WriteString(this.EmployeeName);
            writer.WriteBoolean(this.Deleted);
            writer.WriteString(this.Job);
            writer.WriteDateTime(this.ClockIn);
            writer.WriteDateTime(this.ClockOut);
            writer.WriteDecimal(this.Hours);
            writer.WriteString(this.Field);
            writer.WriteString(this.EditBy);
            writer.WriteDateTime(this.EditTime);
            writer.WriteString(this.Reason);
            writer.WriteString(this.OriginalValue);
            writer.WriteString(this.NewValue);
            writer.WriteInt32(this.PayPeriodNumber);
            writer.WriteDateTime(this.PayPeriodStart);                           
            writer.WriteDateTime(this.PayPeriodEnd);
        }
    }

    public sealed class EditedShiftDetails : List<EditedShiftDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Sizes the list once from the stored count; a negative count makes the Capacity
            // setter throw.
            Capacity = count;
            for (int index = 0; index < count; ++index)
            {
                EditedShiftDetail detail = reader.ReadObject<EditedShiftDetail>();
                Add(detail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The count is written first so Read knows how many details follow; an empty list
            // writes just 0.
            writer.WriteInt32(Count);
            foreach (EditedShiftDetail detail in this)
            {
                writer.WriteObject(detail);
            }
        }
    }
}
