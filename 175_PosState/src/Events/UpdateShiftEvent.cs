/*
 * Records a shift update for an employee: a reason id plus the employee's shift and job, both held
 * inside an IEmployeeInformation object. Shift and EmployeeJob are written and read through that
 * object, and each may be null in binary form.
 */
using Syrator.Foundation;
using Pos.State.EventArguments;

namespace Pos.State.Events
{
    public class UpdateShiftEvent : EventBase, IEmployeeInformationEvent
    {
        public int ReasonId { get; private set; }

        /// <summary>
        /// Getter-only, so only a constructor can replace it. The parameterless constructor leaves
        /// a fresh EmployeeInformation, which Read then fills.
        /// </summary>
        public IEmployeeInformation EmployeeInformation { get; } = new EmployeeInformation();

        public UpdateShiftEvent() : base(Event.ShiftUpdated, true)
        {
            /* Do Nothing */
        }

        public UpdateShiftEvent(int reasonId, IEmployeeInformation employeeInformation) : this()
        {
            ReasonId = reasonId;
            EmployeeInformation = employeeInformation;
        }

        
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            ReasonId = reader.ReadInt32();
            // Read assigns into the existing EmployeeInformation instead of replacing it. An
            // instance passed to the other constructor is therefore changed in place.
            EmployeeInformation.Shift = reader.ReadObjectNull<Labor.Shift>();
            EmployeeInformation.EmployeeJob = reader.ReadObjectNull<EmployeeJob>();
        }

       
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            ReasonId = reader.ReadInt32("ReasonId", ReasonId);
            EmployeeInformation.Shift = reader.ReadObject("Shift", EmployeeInformation.Shift);
            EmployeeInformation.EmployeeJob = reader.ReadObject("EmployeeJob", EmployeeInformation.EmployeeJob);
        }

        
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(ReasonId);
            writer.WriteObjectNull(EmployeeInformation.Shift);
            writer.WriteObjectNull(EmployeeInformation.EmployeeJob);
        }

       
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32("ReasonId", ReasonId);
            writer.WriteObject("Shift", EmployeeInformation.Shift);
            writer.WriteObject("EmployeeJob", EmployeeInformation.EmployeeJob);
        }
    }
}
