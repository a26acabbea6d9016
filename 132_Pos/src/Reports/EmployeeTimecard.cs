/*
 * Carries an employee timecard report as a three-level tree (report, employees, shifts) and moves
 * it through the IReader/IWriter stream format. The report writes its base fields and then the
 * employee list. The list writes its count and then each employee, and each employee writes its
 * own fields, its shift list and its totals. The shift list repeats the same count-then-items
 * pattern. The stream carries no field names, so each Read must take fields in exactly the order
 * its Write emits them, and any property change has to touch both methods together.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Pos.Security;
using System;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class EmployeeTimecardData : ReportData
    {
        public EmployeeTimecardEmployeeItems EmployeeItems { get; set; }

        /// <summary>
        /// Leaves EmployeeItems null; it is filled only by the other constructor, the setter or
        /// Read.
        /// </summary>
        public EmployeeTimecardData()
        {
            
        }

        public EmployeeTimecardData(EmployeeTimecardEmployeeItems items)
        {
            EmployeeItems = items;
        }

        /// <summary>
        /// The base runs first because Write emits the base report fields before EmployeeItems;
        /// swapping the order in only one method would misread both parts.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            EmployeeItems = reader.ReadObject<EmployeeTimecardEmployeeItems>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(EmployeeItems);
        }
    }

    [XmlSerializeIgnore]
    public class EmployeeTimecardEmployeeItem : ISerialize
    {
        public string EmployeeName { get; set; }

		public int EmployeeId { get; set; }
		
		/// <summary>
		/// Marked SerializeNull and paired with ReadStringNull/WriteStringNull, it is the only
		/// string in this type whose null is carried through the stream; EmployeeName goes through
		/// the plain string methods.
		/// </summary>
		[SerializeNull]
		public string PayrollId { get; set; }
		
		public EmployeeTimecardShiftItems ShiftItems { get; set; }

		/// <summary>
		/// The totals are stored as given; nothing here sums them from ShiftItems, so whatever
		/// builds the report keeps them consistent with the shifts.
		/// </summary>
		public decimal TotalExtendedHours { get; set; }
		
		public decimal TotalHours { get; set; }
		
		public decimal TotalNonCashTips { get; set; }
		
		public decimal TotalOvertimeHours { get; set; }
		
		public decimal TotalRegularHours { get; set; }
		
		public decimal TotalTips { get; set; }
		
		public decimal TotalWages { get; set; }

        /// <summary>
        /// Reads name, id, payroll id, the shift list and then the seven totals in Write's order;
        /// TotalHours is the second decimal after the shift list, so moving it in one method alone
        /// would swap it with TotalExtendedHours on the other side.
        /// </summary>
        void ISerialize.Read(IReader reader)
        { 
            EmployeeName = reader.ReadString();
            EmployeeId = reader.ReadInt32();
            PayrollId = reader.ReadStringNull();
            ShiftItems = reader.ReadObject<EmployeeTimecardShiftItems>();
            TotalExtendedHours = reader.ReadDecimal();
            TotalHours = reader.ReadDecimal();
            TotalNonCashTips = reader.ReadDecimal();
            TotalOvertimeHours = reader.ReadDecimal();
            TotalRegularHours = reader.ReadDecimal();
            TotalTips = reader.ReadDecimal();
            TotalWages = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        { 
            writer.WriteString(EmployeeName);
            writer.WriteInt32(EmployeeId);
            writer.WriteStringNull(PayrollId);
            writer.WriteObject(ShiftItems);
            writer.WriteDecimal(TotalExtendedHours);
            writer.WriteDecimal(TotalHours);
            writer.WriteDecimal(TotalNonCashTips);
            writer.WriteDecimal(TotalOvertimeHours);
            writer.WriteDecimal(TotalRegularHours);
            writer.WriteDecimal(TotalTips);
            writer.WriteDecimal(TotalWages);
        }
    }

    [XmlSerializeIgnore]
    public sealed class EmployeeTimecardEmployeeItems : List<EmployeeTimecardEmployeeItem>, ISerialize
    {
        /// <summary>
        /// Reads the count, presizes the list and reads that many employees; a count of 3 gives
        /// Capacity 3 and loop passes 0, 1 and 2, and a count of 0 leaves the list empty. A
        /// negative count makes the Capacity setter throw ArgumentOutOfRangeException.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<EmployeeTimecardEmployeeItem>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The count goes first so Read knows how many objects follow; items are written in
            // list order and come back in the same order.
            writer.WriteInt32(Count);
            foreach (EmployeeTimecardEmployeeItem item in this)
            {
                writer.WriteObject(item);
            }
        }
    }

    [XmlSerializeIgnore]
    public class EmployeeTimecardShiftItem : ISerialize
    {
        public decimal BreakHoursPaid { get; set; }

		public decimal BreakHoursUnpaid { get; set; }
		
		public DateTime BusinessDate { get; set; }
		
		public decimal DeclaredTips { get; set; }
		
		public decimal ExtendedHours { get; set; }
		
		public int JobId { get; set; }
		
		public string JobName { get; set; }
		
		public decimal NonCashTips { get; set; }
		
		public decimal OvertimeHours { get; set; }
		
		public decimal PayRate { get; set; }
		
		public decimal RegularHours { get; set; }
		
		public DateTime TimeIn { get; set; }
		
		public DateTime TimeOut { get; set; }
		
		public decimal TotalHours { get; set; }

		public decimal TotalWages { get; set; }

        /// <summary>
        /// The fifteen shift fields travel in this order, with BusinessDate, TimeIn and TimeOut as
        /// DateTime values and JobId as the only integer; Write must emit the same sequence.
        /// </summary>
        void ISerialize.Read(IReader reader)
        { 
            BreakHoursPaid = reader.ReadDecimal();
            BreakHoursUnpaid = reader.ReadDecimal();
            BusinessDate = reader.ReadDateTime();
            DeclaredTips = reader.ReadDecimal();
            ExtendedHours = reader.ReadDecimal();
            JobId = reader.ReadInt32();
            JobName = reader.ReadString();
            NonCashTips = reader.ReadDecimal();
            OvertimeHours = reader.ReadDecimal();
            PayRate = reader.ReadDecimal();
            RegularHours = reader.ReadDecimal();
            TimeIn = reader.ReadDateTime();
            TimeOut = reader.ReadDateTime();
            TotalHours = reader.ReadDecimal();
            TotalWages = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        { 
            writer.WriteDecimal(BreakHoursPaid);
            writer.WriteDecimal(BreakHoursUnpaid);
            writer.WriteDateTime(BusinessDate);
            writer.WriteDecimal(DeclaredTips);
            writer.WriteDecimal(ExtendedHours);
            writer.WriteInt32(JobId);
            writer.WriteString(JobName);
            writer.WriteDecimal(NonCashTips);
            writer.WriteDecimal(OvertimeHours);
            writer.WriteDecimal(PayRate);
            writer.WriteDecimal(RegularHours);
            writer.WriteDateTime(TimeIn);
            writer.WriteDateTime(TimeOut);
            writer.WriteDecimal(TotalHours);
            writer.WriteDecimal(TotalWages);
        }
    }

    [XmlSerializeIgnore]
    public class EmployeeTimecardShiftItems : List<EmployeeTimecardShiftItem>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<EmployeeTimecardShiftItem>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (EmployeeTimecardShiftItem item in this)
            {
                writer.WriteObject(item);
            }
        }
    }
}
