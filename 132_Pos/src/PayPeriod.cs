/*
 * A pay period record holding an id, a type, start and end dates and a closed flag, stored only in
 * the binary format.
 */
namespace Pos
{
    using System;
    using Syrator.Foundation;
    using Pos.Labor;

    [System.Serializable]
    [XmlSerializeIgnore]
    public class PayPeriod : ISerialize
    {
        public Guid Id { get; set; }

        public PayPeriodType PayPeriodType { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public bool Closed { get; set; }

        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadGuid();
            // The type is stored as a single byte. Write's cast keeps only the low eight bits, and
            // this cast back does not check the range.
            PayPeriodType = (PayPeriodType)reader.ReadByte();
            StartDate = reader.ReadDateTime();
            EndDate = reader.ReadDateTime();
            Closed = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteGuid(Id);
            writer.WriteByte((byte)PayPeriodType);
            writer.WriteDateTime(StartDate);
            writer.WriteDateTime(EndDate);
            writer.WriteBoolean(Closed);
        }
    }
}
