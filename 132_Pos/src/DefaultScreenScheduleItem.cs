/*
 * Pairs a set of days and a start time with a default screen id, and serializes that entry in
 * binary and XML on top of SettingsObjectBase. Every override calls the base first, so the base's
 * data comes before these three fields in both forms, and Read must take fields in the order Write
 * puts them.
 */
using System;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    [Serializable]
    public class DefaultScreenScheduleItem : SettingsObjectBase
    {
        [XmlSerializeDefault("DaysAvailable.None")]
        public Days DaysAvailable { get; set; }

        [XmlSerializeName("DefaultScreenId")]
        public int DefaultScreenId { get; set; }

        [XmlSerializeTime]
        [XmlSerializeDefault("DateTime.MinValue")]
        public DateTime StartTime { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // DaysAvailable is stored as a single byte, so only Days values that fit in 0–255 come
            // back unchanged.
            this.DaysAvailable = (Days)reader.ReadByte();
            this.DefaultScreenId = reader.ReadInt32();
            this.StartTime = reader.ReadDateTime();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte((byte)this.DaysAvailable);
            writer.WriteInt32(this.DefaultScreenId);
            writer.WriteDateTime(this.StartTime);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // Unlike DefaultScreenId, the enum and time reads fall back to fixed defaults,
            // Days.None and DateTime.MinValue, rather than to the current value.
            this.DaysAvailable = reader.ReadEnum<Days>("DaysAvailable", Days.None);
            this.DefaultScreenId = reader.ReadInt32("DefaultScreenId", this.DefaultScreenId);
            this.StartTime = reader.ReadTime("StartTime", DateTime.MinValue);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            // Passes the same defaults that Read falls back to, which keeps the two directions
            // consistent.
            writer.WriteEnum("DaysAvailable", this.DaysAvailable, Days.None);
            writer.WriteInt32("DefaultScreenId", this.DefaultScreenId);
            writer.WriteTime("StartTime", this.StartTime, DateTime.MinValue);
        }
    }
}
