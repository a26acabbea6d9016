/*
 * Carries the data for a notification that a shift ran past its schedule: employee id, employee
 * name and the shift's Guid. The constructor passes ShiftExceedsScheduled to the base. Every
 * override calls the base before its own fields, so binary data is the base fields followed by id,
 * name and Guid in that order.
 */
using Syrator.Foundation;
using System;

namespace Pos.Alerting
{
    [Serializable]
    public class ShiftExceedsScheduledNotificationDetails : NotificationDetails
    {
        //############################################################################
        //#############################  Public Methods  #############################
        //############################################################################
        public ShiftExceedsScheduledNotificationDetails()
            : base(NotificationDetailsType.ShiftExceedsScheduled)
        {
        }

        /// <summary>
        /// Read must take the fields in Write's order, because the binary stream has no names to
        /// match on.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            EmployeeId = reader.ReadInt32();
            // EmployeeName uses the plain ReadString, paired with WriteString in Write.
            EmployeeName = reader.ReadString();
            ShiftId = reader.ReadGuid();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(EmployeeId);
            writer.WriteString(EmployeeName);
            writer.WriteGuid(ShiftId);
        }

        /// <summary>
        /// XML element names come from nameof, so renaming a property also renames its stored
        /// element and breaks reading older data.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            EmployeeId = reader.ReadInt32(nameof(EmployeeId), EmployeeId);
            EmployeeName = reader.ReadString(nameof(EmployeeName), EmployeeName);
            ShiftId = reader.ReadGuid(nameof(ShiftId), ShiftId);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(nameof(EmployeeId), EmployeeId);
            writer.WriteString(nameof(EmployeeName), EmployeeName);
            writer.WriteGuid(nameof(ShiftId), ShiftId);
        }

        //############################################################################
        //#########################  Public Properties  ##############################
        //############################################################################
        public int EmployeeId
        {
            get;
            set;
        }

        public string EmployeeName
        {
            get;
            set;
        }

        public Guid ShiftId
        {
            get;
            set;
        }
    }
}
