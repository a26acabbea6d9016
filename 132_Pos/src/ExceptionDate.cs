using System;

using Syrator.Foundation;

using Pos.Settings.Conversion;

namespace Pos {
    /// <summary>
    /// ExceptionDate
    /// </summary>
    [Serializable]
    public class ExceptionDate : SettingsObjectBase {

        /// <summary>
        /// Gets or sets whether the order destination is open
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool IsOpen { get; set; }

        /// <summary>
        /// Gets or sets the date
        /// </summary>
        [XmlSerializeDate]
        public DateTime Date { get; set; }

        /// <summary>
        /// Gets or sets the daily open time
        /// </summary>
        [XmlSerializeTime]
        [SerializeNull]
        public DateTime OpenTime { get; set; }

        /// <summary>
        /// Gets or sets the daily close time
        /// </summary>
        [XmlSerializeTime]
        [SerializeNull]
        public DateTime CloseTime { get; set; }

        /// <summary>
        /// Load properties from the specified reader
        /// </summary>
        /// <param name="reader">An <see cref="IReader"/> that contains serialized data for this instance</param>
        protected override void Read(IReader reader) {
            // Both open and close times are stored with a null marker; a null read back becomes
            // DateTime.MinValue, so MinValue stands for no time set.
            base.Read(reader);
            IsOpen = reader.ReadBoolean();
            Date = reader.ReadDateTime();
            OpenTime = reader.ReadDateTimeNull() ?? DateTime.MinValue;
            CloseTime = reader.ReadDateTimeNull() ?? DateTime.MinValue;
        }

        /// <summary>
        /// Saves properties to the specified writer
        /// </summary>
        /// <param name="writer">An <see cref="IWriter"/> where serialized data for this instance should be written</param>
        protected override void Write(IWriter writer) {
            base.Write(writer);
            writer.WriteBoolean(IsOpen);
            writer.WriteDateTime(Date);
            // Write and read must keep the same order: flag, date, open time, close time.
            writer.WriteDateTimeNull(OpenTime);
            writer.WriteDateTimeNull(CloseTime);
        }

        /// <summary>
        /// Initialize the properties from the specified reader
        /// </summary>
        /// <param name="reader">An <see cref="IXmlReader"/> that contains serialized data for this instance</param>
        protected override void Read(IXmlReader reader) {
            base.Read(reader);
            IsOpen = reader.ReadBoolean("IsOpen", false);
            // The current open and close times are the fallback, so a missing element keeps
            // MinValue on a new object.
            OpenTime = reader.ReadTime("OpenTime", OpenTime);
            CloseTime = reader.ReadTime("CloseTime", CloseTime);
            // The date may be stored as a date or a full date-time; the helper accepts both and
            // uses DateTime.MinValue when the element is missing.
            Date = SettingsConversionHelper.ReadDateOrDateTime(reader, "Date", DateTime.MinValue);
        }

        /// <summary>
        /// Saves properties to the specified writer
        /// </summary>
        /// <param name="writer">An <see cref="IXmlWriter"/> where serialized data for this instance should be written</param>
        protected override void Write(IXmlWriter writer) {
            base.Write(writer);
            writer.WriteBoolean("IsOpen", IsOpen, false);
            writer.WriteDate("Date", Date);
            writer.WriteTime("OpenTime", OpenTime);
            writer.WriteTime("CloseTime", CloseTime);
        }
    }
}
