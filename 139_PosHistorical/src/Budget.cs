/*
 * Holds one business date's sales and labor figures plus optional notes, and round-trips them
 * through the ISerialize binary reader and writer, value by value with no names or tags.
 */
using System;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class Budget : ISerialize
    {
        public DateTime BusinessDate { get; set; }
        public decimal Sales { get; set; }
        public decimal Labor { get; set; }
        [SerializeNull]
        public string Notes { get; set; }

        /// <summary>
        /// Read must follow the exact order Write uses, because each call takes the next value from
        /// the stream.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.BusinessDate = reader.ReadDateTime();
            this.Sales = reader.ReadDecimal();
            this.Labor = reader.ReadDecimal();
            this.Notes = reader.ReadStringNull();
        }
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(this.BusinessDate);
            writer.WriteDecimal(this.Sales);
            writer.WriteDecimal(this.Labor);
            writer.WriteStringNull(this.Notes);
        }
    }
}
