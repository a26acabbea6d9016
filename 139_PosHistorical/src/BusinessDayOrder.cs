/*
 * Summary of one order on a business date, stored through the binary ISerialize reader and writer:
 * times, customer and location Guids, counts, owner, terminal and total.
 */
using System;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class BusinessDayOrder : ISerialize
    {
        public DateTime BusinessDate { get; set; }
        public DateTime CreatedTime { set; get; }
        public Guid CustomerId { set; get; }
        public int DestinationId { set; get; }
        public int ItemCount { set; get; }
        public Guid LocationId { set; get; }
        /// <summary>
        /// Name is the only field that uses the Null-suffixed string calls.
        /// </summary>
        [SerializeNull]
        public string Name { set; get; }
        /// <summary>
        /// OrderId is the one 64-bit field, so Read and Write use the Int64 calls for it while the
        /// other ids use Int32.
        /// </summary>
        public long OrderId { set; get; }
        public int OwnerEmployeeId { set; get; }
        public int TerminalId { get; set; }
        public decimal Total { get; set; }


        /// <summary>
        /// After BusinessDate the fields are read in alphabetical order, the same order Write uses.
        /// A new field has to go into the same slot in both methods.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.BusinessDate = reader.ReadDateTime();
            this.CreatedTime = reader.ReadDateTime();
            this.CustomerId = reader.ReadGuid();
            this.DestinationId = reader.ReadInt32();
            this.ItemCount = reader.ReadInt32();
            this.LocationId = reader.ReadGuid();
            this.Name = reader.ReadStringNull();
            this.OrderId = reader.ReadInt64();
            this.OwnerEmployeeId = reader.ReadInt32();
            this.TerminalId = reader.ReadInt32();
            this.Total = reader.ReadDecimal();
        }
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(this.BusinessDate);
            writer.WriteDateTime(this.CreatedTime);
            writer.WriteGuid(this.CustomerId);
            writer.WriteInt32(this.DestinationId);
            writer.WriteInt32(this.ItemCount);
            writer.WriteGuid(this.LocationId);
            writer.WriteStringNull(this.Name);
            writer.WriteInt64(this.OrderId);
            writer.WriteInt32(this.OwnerEmployeeId);
            writer.WriteInt32(this.TerminalId);
            writer.WriteDecimal(this.Total);
        }
    }
}
