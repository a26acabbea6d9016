/*
 * Carries the record of a paid-in or paid-out transaction for a notification: amount, number,
 * till, time, type and several descriptive names. The constructor fixes the notification type it
 * passes to the base. Each Read and Write override calls the base first and then handles ten
 * fields in one fixed order, alphabetical by property name. The binary form handles the five
 * string fields with ReadStringNull and WriteStringNull, matching their SerializeNull attributes,
 * while the XML form uses the plain string calls.
 */
using Syrator;
using Syrator.Foundation;
using System;

namespace Pos.Alerting
{
    [Serializable]
    public class PaidInOutNotificationDetails : NotificationDetails
    {
        //############################################################################
        //#############################  Public Methods  #############################
        //############################################################################
        public PaidInOutNotificationDetails()
            : base(NotificationDetailsType.PaidInOut)
        {
        }

        /// <summary>
        /// Binary reads are positional: this sequence must mirror Write line for line, and a new
        /// field must go in at the same position in both, or every later field is read from the
        /// wrong bytes.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            Amount = reader.ReadDecimal();
            // Each of these five strings carries SerializeNull and is read with ReadStringNull,
            // matching the WriteStringNull call for the same field in Write.
            Description = reader.ReadStringNull();
            DrawerName = reader.ReadStringNull();
            EmployeeName = reader.ReadStringNull();
            Number = reader.ReadInt32();
            OwnerName = reader.ReadStringNull();
            PettyAccountName = reader.ReadStringNull();
            TillNumber = reader.ReadInt32();
            TransactionTime = reader.ReadDateTime();
            // TransactionType is stored as a single byte, so its enum values must fit in 0 to 255
            // and keep their numbers for stored data to load.
            TransactionType = (PaidInOutType)reader.ReadByte();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteDecimal(Amount);
            writer.WriteStringNull(Description);
            writer.WriteStringNull(DrawerName);
            writer.WriteStringNull(EmployeeName);
            writer.WriteInt32(Number);
            writer.WriteStringNull(OwnerName);
            writer.WriteStringNull(PettyAccountName);
            writer.WriteInt32(TillNumber);
            writer.WriteDateTime(TransactionTime);
            writer.WriteByte((byte)TransactionType);
        }

        /// <summary>
        /// XML fields are found by element names taken from nameof, so renaming a property changes
        /// the element it reads; each call is given the current value along with the name.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            Amount = reader.ReadDecimal(nameof(Amount), Amount);
            Description = reader.ReadString(nameof(Description), Description);
            DrawerName = reader.ReadString(nameof(DrawerName), DrawerName);
            EmployeeName = reader.ReadString(nameof(EmployeeName), EmployeeName);
            Number = reader.ReadInt32(nameof(Number), Number);
            OwnerName = reader.ReadString(nameof(OwnerName), OwnerName);
            PettyAccountName = reader.ReadString(nameof(PettyAccountName), PettyAccountName);
            TillNumber = reader.ReadInt32(nameof(TillNumber), TillNumber);
            TransactionTime = reader.ReadDateTime(nameof(TransactionTime), TransactionTime);
            // In XML the enum goes through ReadEnum rather than the byte cast used in the binary
            // read.
            TransactionType = reader.ReadEnum(nameof(TransactionType), TransactionType);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteDecimal(nameof(Amount), Amount);
            writer.WriteString(nameof(Description), Description);
            writer.WriteString(nameof(DrawerName), DrawerName);
            writer.WriteString(nameof(EmployeeName), EmployeeName);
            writer.WriteInt32(nameof(Number), Number);
            writer.WriteString(nameof(OwnerName), OwnerName);
            writer.WriteString(nameof(PettyAccountName), PettyAccountName);
            writer.WriteInt32(nameof(TillNumber), TillNumber);
            writer.WriteDateTime(nameof(TransactionTime), TransactionTime);
            writer.WriteEnum(nameof(TransactionType), TransactionType);
        }

        //############################################################################
        //#########################  Public Properties  ##############################
        //############################################################################
        public decimal Amount
        {
            get;
            set;
        }

        [SerializeNull]
        public string Description
        {
            get;
            set;
        }

        [SerializeNull]
        public string DrawerName
        {
            get;
            set;
        }

        [SerializeNull]
        public string EmployeeName
        {
            get;
            set;
        }

        public int Number
        {
            get;
            set;
        }

        [SerializeNull]
        public string OwnerName
        {
            get;
            set;
        }

        [SerializeNull]
        public string PettyAccountName
        {
            get;
            set;
        }

        public int TillNumber
        {
            get;
            set;
        }

        public DateTime TransactionTime
        {
            get;
            set;
        }

        public PaidInOutType TransactionType
        {
            get;
            set;
        }
    }
}
