/*
 * Holds four minute values stored as short, two enforcement flags and a UseSchedule flag, and
 * serializes them in binary and XML. The binary pair handles the seven values positionally as
 * Int16s and booleans. The XML pair uses named elements with defaults of 0 and false, matching the
 * XmlSerializeDefault attributes.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class SchedulingOptions : ISerialize, IXmlSerialize
    {
        /// <summary>
        /// The minute fields are short, so values are limited to -32768 through 32767; no sign or
        /// range check is made here.
        /// </summary>
        [XmlSerializeDefault("0")]
        public short EarlyClockInMinutes { get; set; }

        [XmlSerializeDefault("0")]
        public short EarlyClockOutMinutes { get; set; }

        [XmlSerializeDefault("false")]
        public bool EnforceClockInPunctuality { get; set; }

        [XmlSerializeDefault("false")]
        public bool EnforceClockOutPunctuality { get; set; }

        [XmlSerializeDefault("0")]
        public short LateClockInMinutes { get; set; }

        [XmlSerializeDefault("0")]
        public short LateClockOutMinutes { get; set; }

        [XmlSerializeDefault("false")]
        public bool UseSchedule { get; set; }

        #region Implementation of ISerialize

        /// <summary>
        /// This order defines the binary layout and must match Write: early in, early out, both
        /// enforce flags, late in, late out, UseSchedule.
        /// </summary>
        void ISerialize.Read(IReader reader) {
            EarlyClockInMinutes = reader.ReadInt16();
            EarlyClockOutMinutes = reader.ReadInt16();
            EnforceClockInPunctuality = reader.ReadBoolean();
            EnforceClockOutPunctuality = reader.ReadBoolean();
            LateClockInMinutes = reader.ReadInt16();
            LateClockOutMinutes = reader.ReadInt16();
            UseSchedule = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer) {
            writer.WriteInt16(EarlyClockInMinutes);
            writer.WriteInt16(EarlyClockOutMinutes);
            writer.WriteBoolean(EnforceClockInPunctuality);
            writer.WriteBoolean(EnforceClockOutPunctuality);
            writer.WriteInt16(LateClockInMinutes);
            writer.WriteInt16(LateClockOutMinutes);
            writer.WriteBoolean(UseSchedule);
        }
        #endregion

        #region Implementation of IXmlSerialize

        /// <summary>
        /// A missing element resets its property to 0 or false rather than keeping the current
        /// value, so reading into an existing instance can clear settings that are not present in
        /// the XML.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            EarlyClockInMinutes = reader.ReadInt16("EarlyClockInMinutes", (short) 0);
            EarlyClockOutMinutes = reader.ReadInt16("EarlyClockOutMinutes", (short) 0);
            EnforceClockInPunctuality = reader.ReadBoolean("EnforceClockInPunctuality", false);
            EnforceClockOutPunctuality = reader.ReadBoolean("EnforceClockOutPunctuality", false);
            LateClockInMinutes = reader.ReadInt16("LateClockInMinutes", (short) 0);
            LateClockOutMinutes = reader.ReadInt16("LateClockOutMinutes", (short) 0);
            UseSchedule = reader.ReadBoolean("UseSchedule", false);
        }

        /// <summary>
        /// Each value is written with the same default Read falls back to, so a write followed by a
        /// read returns the same values whether or not the writer omits defaults.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt16("EarlyClockInMinutes", EarlyClockInMinutes, (short) 0);
            writer.WriteInt16("EarlyClockOutMinutes", EarlyClockOutMinutes, (short) 0);
            writer.WriteBoolean("EnforceClockInPunctuality", EnforceClockInPunctuality, false);
            writer.WriteBoolean("EnforceClockOutPunctuality", EnforceClockOutPunctuality, false);
            writer.WriteInt16("LateClockInMinutes", LateClockInMinutes, (short) 0);
            writer.WriteInt16("LateClockOutMinutes", LateClockOutMinutes, (short) 0);
            writer.WriteBoolean("UseSchedule", UseSchedule, false);
        }
        #endregion
    }
}
