/*
 * A till event recording cash skimmed from a till. It carries the till number, amount, event time
 * and a manager id, while the employee id is set on the base type.
 */
namespace Pos.State.Events
{
    using System;
    using Syrator;
    using Syrator.Foundation;

    public class SkimCashEvent : EventBase, ITillEvent
    {
        public SkimCashEvent()
            : base(Event.SkimCash, true)
        {
        }

        /// <summary>
        /// The employee id goes to EmployeeId, which this class inherits rather than declares.
        /// </summary>
        public SkimCashEvent(int employeeID, int tillNumber, DateTime eventTime, decimal amount, int managerId)
            : this()
        {
            this.EmployeeId = employeeID;
            this.TillNumber = tillNumber;
            this.EventTime = eventTime;
            this.Amount = amount;
            this.ManagerId = managerId;
        }

        public int TillNumber { get; private set; }

        public decimal Amount { get; private set; }

        public DateTime EventTime { get; private set; }

        public int ManagerId { get; private set; }

        /// <summary>
        /// The binary form carries till number, amount and manager id after the base fields.
        /// EventTime appears only in the XML form.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            this.TillNumber = reader.ReadInt32();
            this.Amount = reader.ReadDecimal();
            this.ManagerId = reader.ReadInt32();
        }
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(this.TillNumber);
            writer.WriteDecimal(this.Amount);
            writer.WriteInt32(this.ManagerId);
        }
        /// <summary>
        /// Till number, amount and manager id pass -1 as the fallback value rather than their
        /// current value. EventTime passes its current value, as the other fields in this group do.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            this.TillNumber = reader.ReadInt32("TillNumber", -1);
            this.Amount = reader.ReadDecimal("Amount", -1);
            this.ManagerId = reader.ReadInt32("ManagerId", -1);
            this.EventTime = reader.ReadDateTime("EventTime", this.EventTime);
        }
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32("TillNumber", this.TillNumber);
            writer.WriteDecimal("Amount", this.Amount);
            writer.WriteInt32("ManagerId", this.ManagerId);
            writer.WriteDateTime("EventTime", this.EventTime);
        }
    }
}
