/*
 * Describes one alternate menu window for online ordering: a set of days, a start and end time,
 * the menu to use, and a TimeType that decides how OnlineOrderingAlternateMenus.GetMenuId treats
 * the times. In binary, Days and TimeType are each stored as a single byte. In XML the times are
 * read through SettingsConversionHelper, which accepts either a time or a full date-time.
 */
using System;
using Syrator.Foundation;
using Syrator.Settings.Common;
using Pos.Settings.Conversion;

namespace Pos
{
    [Serializable]
    public class OnlineOrderingAlternateMenu : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        public Days Days { get; set; }

        /// <summary>
        /// GetMenuId compares only TimeOfDay, so the date part of EndTime and StartTime has no
        /// effect on menu selection.
        /// </summary>
        [XmlSerializeTime]
        public DateTime EndTime { get; set; }

        public int Id { get; set; }

        public int MenuId { get; set; }

        [XmlSerializeTime]
        public DateTime StartTime { get; set; }

        [XmlSerializeDefault("OnlineOrderingAlternateMenuTimeType.CalculatedSendTime")]
        public OnlineOrderingAlternateMenuTimeType TimeType { get; set; }

        #region Implementation of ISerialize

        void ISerialize.Read(IReader reader) {
            // Days and TimeType travel as one byte each, so only values from 0 to 255 round-trip;
            // the byte cast in Write keeps just the low eight bits.
            Days = (Days) reader.ReadByte();
            EndTime = reader.ReadDateTime();
            Id = reader.ReadInt32();
            MenuId = reader.ReadInt32();
            StartTime = reader.ReadDateTime();
            TimeType = (OnlineOrderingAlternateMenuTimeType) reader.ReadByte();
        }

        void ISerialize.Write(IWriter writer) {
            writer.WriteByte((byte) Days);
            writer.WriteDateTime(EndTime);
            writer.WriteInt32(Id);
            writer.WriteInt32(MenuId);
            writer.WriteDateTime(StartTime);
            writer.WriteByte((byte) TimeType);
        }
        #endregion

        #region Implementation of IXmlSerialize

        /// <summary>
        /// Missing Days, Id and MenuId keep their current values, a missing TimeType becomes
        /// CalculatedSendTime, and missing times become DateTime.MinValue.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader) {
            Days = reader.ReadEnum("Days", Days);
            Id = reader.ReadInt32("Id", Id);
            MenuId = reader.ReadInt32("MenuId", MenuId);
            TimeType = reader.ReadEnum("TimeType", OnlineOrderingAlternateMenuTimeType.CalculatedSendTime);
            EndTime = SettingsConversionHelper.ReadTimeOrDateTime(reader, "EndTime", DateTime.MinValue);
            StartTime = SettingsConversionHelper.ReadTimeOrDateTime(reader, "StartTime", DateTime.MinValue);
        }

        void IXmlSerialize.Write(IXmlWriter writer) {
            writer.WriteEnum("Days", Days);
            writer.WriteTime("EndTime", EndTime);
            writer.WriteInt32("Id", Id);
            writer.WriteInt32("MenuId", MenuId);
            writer.WriteTime("StartTime", StartTime);
            writer.WriteEnum("TimeType", TimeType, OnlineOrderingAlternateMenuTimeType.CalculatedSendTime);
        }
        #endregion
    }
}
