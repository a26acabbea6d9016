/*
 * Holds a byte array together with an optional consent date, and serializes both in binary and
 * XML. The binary form writes Data and then ConsentDate through null-aware calls, so either one
 * may be null.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    public class FingerprintData : ISerialize, IXmlSerialize
    {
        public DateTime? ConsentDate { get; set; }

        public byte[] Data { get; set; }

        /// <summary>
        /// Leaves Data and ConsentDate null until a constructor argument or a Read fills them.
        /// </summary>
        public FingerprintData()
        {
        }

        public FingerprintData(byte[] data)
        {
            this.Data = data;
        }

        public FingerprintData(byte[] data, DateTime? consentDate)
        {
            this.Data = data;
            this.ConsentDate = consentDate;
        }

        #region Interface Implementation

        void ISerialize.Read(IReader reader)
        {
            // Must read in the same order that Write writes: the data first, then the date.
            this.Data = reader.ReadByteArrayNull();
            this.ConsentDate = reader.ReadDateTimeNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteByteArrayNull(this.Data);
            writer.WriteDateTimeNull(this.ConsentDate);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each read falls back to the current value when its element is absent.
            this.Data = reader.ReadByteArray("Data", this.Data);
            this.ConsentDate = reader.ReadDateTimeNull("ConsentDate", this.ConsentDate);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteByteArray("Data", this.Data);
            writer.WriteDateTimeNull("ConsentDate", this.ConsentDate);
        }

        #endregion
    }
}
