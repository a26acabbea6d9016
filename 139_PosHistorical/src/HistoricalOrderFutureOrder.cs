/*
 * Holds the details of an order that was placed for later pickup: pickup time, contact data, the
 * reminder and manual-send flags, and the cancel time. It is serialized in one fixed order that
 * Read and Write share. HistoricalOrder.ReportedTime falls back to PickUpTime when the order has
 * not yet been sent.
 */
using System;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class HistoricalOrderFutureOrder : ISerialize
    {
        #region Additional Methods/Properties
        /// <summary>
        /// Used as the reported time of the parent order while its FirstSendTime is still
        /// DateTime.MinValue.
        /// </summary>
        public DateTime PickUpTime { get; set; }
        public DateTimeOffset PickUpTimeOffset { get; set; }
        [SerializeNull]
        public string Phone { get; set; }
        [SerializeNull]
        public string Email { get; set; }

        public bool SendReminder { get; set; }
        public DateTime CreatedBusinessDate { get; set; }
        public DateTime CancelledTime { get; set; }
        public bool ManualSend { get; set; }
        #endregion

        #region ISerialize

        /// <summary>
        /// Phone and Email may be null; every other field is always present in the stream.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            PickUpTime = reader.ReadDateTime();
            PickUpTimeOffset = reader.ReadDateTimeOffset();
            Phone = reader.ReadStringNull();
            Email = reader.ReadStringNull();
            SendReminder = reader.ReadBoolean();
            CreatedBusinessDate = reader.ReadDateTime();
            CancelledTime = reader.ReadDateTime();
            ManualSend = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(PickUpTime);
            writer.WriteDateTimeOffset(PickUpTimeOffset);
            writer.WriteStringNull(Phone);
            writer.WriteStringNull(Email);
            writer.WriteBoolean(SendReminder);
            writer.WriteDateTime(CreatedBusinessDate);
            writer.WriteDateTime(CancelledTime);
            writer.WriteBoolean(ManualSend);
        }
        #endregion ISerialize
    }
}
