/*
 * Holds one activity row, made of an order id, a time, a plan name, an activity text and a decimal
 * value, and passes it through a Syrator.Foundation reader or writer one field at a time in a
 * fixed order.
 */
using Syrator.Foundation;
using System;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class ActivityRecord : ISerialize
    {
        #region Properties

        public String OrderId { get; set; }

        /// <summary>
        /// Starts as DateTime.MinValue until it is set or read.
        /// </summary>
        public DateTime ActivityTime { get; set; } = new DateTime();

        public String PlanName { get; set; }

        public String Activity { get; set; }

        public decimal Value { get; set; } = new decimal();

        #endregion Properties

        #region Serialization

        /// <summary>
        /// Reads the fields in the order Write emits them, so changing the order on one side alone
        /// misaligns every field after it.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            OrderId = reader.ReadString();
            ActivityTime = reader.ReadDateTime();
            PlanName = reader.ReadString();
            Activity = reader.ReadString();
            Value = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(OrderId);
            writer.WriteDateTime(ActivityTime);
            writer.WriteString(PlanName);
            writer.WriteString(Activity);
            writer.WriteDecimal(Value);
        }

        #endregion Serialization
    }
}
