/*
 * Carries the data for an auto clock-out notification: business date, employee id and employee
 * name. The constructor fixes the notification type it passes to the base. Each Read and Write
 * override chains to the base before handling these three fields, so binary data holds the base
 * fields first, then date, id and name in that order.
 */
using Syrator.Foundation;
using System;

namespace Pos.Alerting
{
    [Serializable]
    public class AutoClockOutNotificationDetails : NotificationDetails
    {
        //############################################################################
        //#############################  Public Methods  #############################
        //############################################################################
        public AutoClockOutNotificationDetails()
            : base(NotificationDetailsType.AutoClockOut)
        {
        }

        /// <summary>
        /// The binary read must consume fields in exactly the order Write emits them, because the
        /// stream carries no names; a new field must be appended at the same place in both methods.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            BusinessDate = reader.ReadDateTime();
            EmployeeId = reader.ReadInt32();
            EmployeeName = reader.ReadString();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteDateTime(BusinessDate);
            writer.WriteInt32(EmployeeId);
            writer.WriteString(EmployeeName);
        }

        /// <summary>
        /// In XML each field is matched by element name, and the current value is handed to the
        /// reader along with it.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            BusinessDate = reader.ReadDateTime(nameof(BusinessDate), BusinessDate);
            EmployeeId = reader.ReadInt32(nameof(EmployeeId), EmployeeId);
            EmployeeName = reader.ReadString(nameof(EmployeeName), EmployeeName);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteDateTime(nameof(BusinessDate), BusinessDate);
            writer.WriteInt32(nameof(EmployeeId), EmployeeId);
            writer.WriteString(nameof(EmployeeName), EmployeeName);
        }

        //############################################################################
        //#########################  Public Properties  ##############################
        //############################################################################
        public DateTime BusinessDate
        {
            get;
            set;
        }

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
    }
}
