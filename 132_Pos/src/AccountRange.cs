using System;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// AccountRange.
    /// </summary>
    [Serializable]
    public class AccountRange : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        #region Properties
        /// <summary>
        /// Properties are declared as Bottom, Id, Top, and both serialized forms use that same
        /// order.
        /// </summary>
        public long Bottom { get; set; }
        public int Id { get; set; }
        public long Top { get; set; }
        #endregion




        #region ISerialize Implementation
        /// <summary>
        /// ISerialize.Read implementation.
        /// </summary>
        /// <param name="reader">Provides sequential deserialization of values written by 'ISerialize.Write'.</param>
        void ISerialize.Read(IReader reader)
        {
            // Bottom and Top are 64-bit while Id is 32-bit, and Write must match these widths
            // exactly.
            Bottom = reader.ReadInt64();
            Id = reader.ReadInt32();
            Top = reader.ReadInt64();
        }

        /// <summary>
        /// ISerialize.Write implementation.
        /// </summary>
        /// <param name="writer">Provides sequential serialization of the values of an 'AccountRange' object.</param>
        void ISerialize.Write(IWriter writer)
        {
            // The order and widths here must match Read, or Id and Top will be read from the wrong
            // bytes.
            writer.WriteInt64(Bottom);
            writer.WriteInt32(Id);
            writer.WriteInt64(Top);
        }

        /// <summary>
        /// IXmlSerialize.Read implementation.
        /// </summary>
        /// <param name="reader">Provides raw Xml access for deserialization.</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // A missing XML element keeps the current value, so an absent bound stays as it was.
            Bottom = reader.ReadInt64("Bottom", Bottom);
            Id = reader.ReadInt32("Id", Id);
            Top = reader.ReadInt64("Top", Top);
        }

        /// <summary>
        /// IXmlSerialize.Write implementation.
        /// </summary>
        /// <param name="writer">Provides raw Xml access for serialization.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt64("Bottom", Bottom);
            writer.WriteInt32("Id", Id);
            writer.WriteInt64("Top", Top);
        }
        #endregion
    }
}
