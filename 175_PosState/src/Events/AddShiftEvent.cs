using System;
using Pos.State.EventArguments;
using Pos.State.Labor;

namespace Pos.State.Events
{
    #region Serializable Class

    /// <summary>
    /// A class representing the add shift event.
    /// </summary>
    public class AddShiftEvent : EventBase, IEmployeeInformationEvent
    {
        #region Constructors

        /// <summary>Initializes a new instance of the AddShiftEvent class.</summary>
        public AddShiftEvent() : base(Event.ShiftAdded, true)
        {
        }

        /// <summary>Initializes a new instance of the AddShiftEvent class.</summary>
        public AddShiftEvent(Int32 reasonId, IEmployeeInformation employeeInformation) : this()
        {
            _reasonId = reasonId;
            EmployeeInformation = employeeInformation;
        }

        /// <summary>
        /// This overload also sets EmployeeId, which the other constructors leave at whatever the
        /// base class gives it.
        /// </summary>
        public AddShiftEvent(Int32 reasonId, IEmployeeInformation employeeInformation, int auditEmployeeId) : this()
        {
            _reasonId = reasonId;
            EmployeeInformation = employeeInformation;
            EmployeeId = auditEmployeeId;
        }
        #endregion

        #region Properties

        /// <summary>Gets the employee information of the user.</summary>
        /// <value>The employee information of the user.</value>
        public IEmployeeInformation EmployeeInformation { get; } = new EmployeeInformation();

        /// <summary>
        /// Gets the ReasonId property.
        /// </summary>
        public Int32 ReasonId
        {
            get
            {
                return _reasonId;
            }
        }

        #endregion

        #region Fields

        private Int32 _reasonId;

        #endregion

        #region Methods

        /// <summary>Loads the object from the reader.</summary>
        protected override void Read(Syrator.Foundation.IReader reader)
        {
            base.Read(reader);
            _reasonId = reader.ReadInt32();
            // The three parts are written with a null marker, so any of them may come back null
            // and callers must check before use.
            EmployeeInformation.Shift = reader.ReadObjectNull<Shift>();
            EmployeeInformation.Job = reader.ReadObjectNull<Job>();
            EmployeeInformation.EmployeeJob = reader.ReadObjectNull<EmployeeJob>();
        }

        /// <summary>Loads the object from the XML reader.</summary>
        protected override void Read(Syrator.Foundation.IXmlReader reader)
        {
            base.Read(reader);
            _reasonId = reader.ReadInt32("ReasonId", _reasonId);
            // A missing XML element keeps the object already held, which for a new event is
            // whatever EmployeeInformation's constructor set.
            EmployeeInformation.Shift = reader.ReadObject<Shift>("Shift", EmployeeInformation.Shift);
            EmployeeInformation.Job = reader.ReadObject<Job>("Job", EmployeeInformation.Job);
            EmployeeInformation.EmployeeJob = reader.ReadObject<EmployeeJob>("EmployeeJob", EmployeeInformation.EmployeeJob);
        }

        /// <summary>Saves the object to the writer.</summary>
        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            base.Write(writer);
            // Order must match the binary Read method: reason, then shift, job and employee job.
            writer.WriteInt32(_reasonId);
            writer.WriteObjectNull(EmployeeInformation.Shift);
            writer.WriteObjectNull(EmployeeInformation.Job);
            writer.WriteObjectNull(EmployeeInformation.EmployeeJob);
        }

        /// <summary>Saves the object to the XML writer.</summary>
        protected override void Write(Syrator.Foundation.IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32("ReasonId", _reasonId);
            writer.WriteObject("Shift", EmployeeInformation.Shift);
            writer.WriteObject("Job", EmployeeInformation.Job);
            writer.WriteObject("EmployeeJob", EmployeeInformation.EmployeeJob);
        }
        #endregion
    }

    #endregion
}
