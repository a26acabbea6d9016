/*
 * Holds a single Int32 minute total and serializes only that value.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class WeeklyLaborScheduleTotal : ISerialize
    {
        #region Properties

        public int TotalMinutes { get; set; }

        #endregion Properties

        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            TotalMinutes = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(TotalMinutes);
        }

        #endregion Serialization
    }
}
