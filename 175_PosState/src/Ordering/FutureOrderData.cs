/*
 * Carries the scheduling details of an order placed ahead of time: pickup time, status, contact
 * details and reminder flags, plus a few runtime flags. The binary pair stores every property in
 * one fixed order. The XML pair stores only the lasting ones and leaves out IsBeingEdited,
 * CancelledTime and ReminderEmailSent, which keep their current values on an XML read.
 */
using System;
using System.Xml.Serialization;
using Syrator;
using Syrator.Foundation;
using Pos.GeoCoding;

namespace Pos.State.Ordering
{
    public class FutureOrderData : ISerialize, IXmlSerialize
    {
        public bool AutoClose { get; set; }

        [XmlSerializeIgnore]
        public bool IsBeingEdited { get; set; }

        /// <summary>
        /// PickupTime is a value type, so on the binary path it is written through the nullable
        /// call, and an absent value comes back as DateTime.MinValue.
        /// </summary>
        [SerializeNull]
        public DateTime PickupTime { get; set; }

        [XmlSerializeIgnore]
        public DateTime CancelledTime { get; set; }

        [SerializeNull]
        public GeoCoordinate Coordinate { get; set; }

        /// <summary>
        /// Goes through the XML date calls rather than the date-time ones used for PickupTime.
        /// </summary>
        [XmlSerializeDate]
        public DateTime CreatedBusinessDate { get; set; }

        [SerializeNull]
        public string CustomerPhone { get; set; }

        [SerializeNull]
        public string CustomerEmail { get; set; }

        [XmlSerializeDefault("false")]
        public bool FutureDate { get; set; }

        public FutureDateOrderStatus FutureDateStatus { get; set; }

        public bool ManualSend { get; set; }

        [XmlSerializeDefault("false")]
        public bool SendReminderEmail { get; set; }

        [XmlSerializeIgnore]
        public bool ReminderEmailSent { get; set; }        

        void ISerialize.Read(IReader reader)
        {
            // The binary order starts with IsBeingEdited rather than following the property order,
            // and Read and Write must keep this same sequence.
            IsBeingEdited = reader.ReadBoolean();
            PickupTime = reader.ReadDateTimeNull() ?? DateTime.MinValue;
            AutoClose = reader.ReadBoolean();
            CancelledTime = reader.ReadDateTime();
            Coordinate = reader.ReadObjectNull<GeoCoordinate>();
            CreatedBusinessDate = reader.ReadDateTime();
            CustomerPhone = reader.ReadStringNull();
            CustomerEmail = reader.ReadStringNull();
            FutureDate = reader.ReadBoolean();
            // The status travels as one byte, so its enum values must fit in 0 to 255.
            FutureDateStatus = (FutureDateOrderStatus)reader.ReadByte();
            ManualSend = reader.ReadBoolean();
            SendReminderEmail = reader.ReadBoolean();
            ReminderEmailSent = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteBoolean(IsBeingEdited);
            writer.WriteDateTimeNull(PickupTime);
            writer.WriteBoolean(AutoClose);
            writer.WriteDateTime(CancelledTime);
            writer.WriteObjectNull(Coordinate);
            writer.WriteDateTime(CreatedBusinessDate);
            writer.WriteStringNull(CustomerPhone);
            writer.WriteStringNull(CustomerEmail);
            writer.WriteBoolean(FutureDate);
            writer.WriteByte((byte)FutureDateStatus);
            writer.WriteBoolean(ManualSend);
            writer.WriteBoolean(SendReminderEmail);
            writer.WriteBoolean(ReminderEmailSent);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Most fields fall back to their current value when the element is missing.
            PickupTime = reader.ReadDateTime("PickupTime", PickupTime);
            AutoClose = reader.ReadBoolean("AutoClose", AutoClose);
            Coordinate = reader.ReadObject("Coordinate", Coordinate);
            CreatedBusinessDate = reader.ReadDate("CreatedBusinessDate", CreatedBusinessDate);
            CustomerPhone = reader.ReadString("CustomerPhone", CustomerPhone);
            CustomerEmail = reader.ReadString("CustomerEmail", CustomerEmail);
            // FutureDate and SendReminderEmail fall back to false instead of the current value, so
            // a missing element clears a flag that was set before the read.
            FutureDate = reader.ReadBoolean("FutureDate", false);
            FutureDateStatus = reader.ReadEnum("FutureDateStatus", FutureDateStatus);
            ManualSend = reader.ReadBoolean("ManualSend", ManualSend);
            SendReminderEmail = reader.ReadBoolean("SendReminderEmail", false);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteDateTime("PickupTime", PickupTime);
            writer.WriteBoolean("AutoClose", AutoClose);
            writer.WriteObject("Coordinate", Coordinate);
            writer.WriteDate("CreatedBusinessDate", CreatedBusinessDate);
            writer.WriteString("CustomerPhone", CustomerPhone);
            writer.WriteString("CustomerEmail", CustomerEmail);
            // Passes false as the default for this flag, matching the fallback used by the XML
            // read.
            writer.WriteBoolean("FutureDate", FutureDate, false);
            writer.WriteEnum("FutureDateStatus", FutureDateStatus);
            writer.WriteBoolean("ManualSend", ManualSend);
            writer.WriteBoolean("SendReminderEmail", SendReminderEmail, false);
        }
    }
}
