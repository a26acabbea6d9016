using Syrator.Foundation;
using System;

namespace Pos.Synchronization
{
    /// <summary>
    /// Pair of a string key and a date time timestamp that may be used with synchronization encoders that
    /// support keys.
    /// </summary>
    public class KeyTimestampPair : ISerialize
    {
        #region Properties

        /// <summary>
        /// String key identifying the synchronised record.
        /// </summary>
        public string Key { get; set; }

        public DateTime Timestamp { get; set; }

        #endregion

        #region ctor

        public KeyTimestampPair()
        {
        }

        public KeyTimestampPair(string key, DateTime timestamp)
        {
            this.Key = key;
            this.Timestamp = timestamp;
        }

        #endregion

        #region ISerialize IMPLEMENTATION

        /// <summary>
        /// Field order must match Write exactly: key, then timestamp; changing it breaks existing
        /// peers.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.Key = reader.ReadString();
            this.Timestamp = reader.ReadDateTime();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(this.Key);
            writer.WriteDateTime(this.Timestamp);
        }

        #endregion
    }
}
