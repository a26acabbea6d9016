using System;
using Syrator.Foundation;

namespace Pos.Global
{
    /// <summary>
    /// A Location ID and its business date.
    /// </summary>
    [Serializable]
    public class LocationBusinessDate : ISerialize
    {
        /// <summary>
        /// Current business day of Location.
        /// </summary>
        public DateTime BusinessDate { get; set; }

        /// <summary>
        /// ID of Location.
        /// </summary>
        public Guid LocationId { get; set; }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            // The business date is read first and the location second, mirroring Write.
            BusinessDate = reader.ReadDateTime();
            LocationId = reader.ReadGuid();
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(BusinessDate);
            writer.WriteGuid(LocationId);
        }
    }
}
