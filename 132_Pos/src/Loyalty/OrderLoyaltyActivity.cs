/*
 * Records one order's loyalty-related facts (customer, order id, close time, total, owning
 * employee) along with the discounts applied, and serialises them in binary and XML. Discounts is
 * nested as a LoyaltyDiscounts object, so its own count-prefixed format sits inside this stream
 * between CustomerId and OrderCloseTime.
 */
using Syrator.Foundation;
using System;

namespace Pos.Loyalty
{
    public class OrderLoyaltyActivity : ISerialize, IXmlSerialize
    {
        #region Public Properties
        public Guid CustomerId { get; set; }

        public LoyaltyDiscounts Discounts { get; set; }

        public DateTime OrderCloseTime { get; set; }

        public long OrderId { get; set; }

        public decimal OrderTotal { get; set; }

        public int OwnerEmployeeId { get; set; }
        #endregion Public Properties

        #region Constructor
        public OrderLoyaltyActivity()
        {
            // A new instance starts with an empty discount list. Binary Read replaces it with the
            // list read from the stream.
            Discounts = new LoyaltyDiscounts();
        }
        #endregion Constructor

        #region Serialization
        /// <summary>
        /// These Read and Write methods are public rather than explicit interface members. Both
        /// must keep the same field order: CustomerId, Discounts, OrderCloseTime, OrderId,
        /// OrderTotal, OwnerEmployeeId.
        /// </summary>
        public void Read(IReader reader)
        {
            CustomerId = reader.ReadGuid();
            Discounts = reader.ReadObject<LoyaltyDiscounts>();
            OrderCloseTime = reader.ReadDateTime();
            OrderId = reader.ReadInt64();
            OrderTotal = reader.ReadDecimal();
            OwnerEmployeeId = reader.ReadInt32();
        }

        public void Write(IWriter writer)
        {
            writer.WriteGuid(CustomerId);
            writer.WriteObject(Discounts);
            writer.WriteDateTime(OrderCloseTime);
            writer.WriteInt64(OrderId);
            writer.WriteDecimal(OrderTotal);
            writer.WriteInt32(OwnerEmployeeId);
        }

        public void Read(IXmlReader reader)
        {
            CustomerId = reader.ReadGuid("CustomerId", CustomerId);
            // Current values serve as the XML defaults for every field, including the existing
            // Discounts list.
            Discounts = reader.ReadObject<LoyaltyDiscounts>("Discounts", Discounts);
            OrderCloseTime = reader.ReadDateTime("OrderCloseTime", OrderCloseTime);
            OrderId = reader.ReadInt64("OrderId", OrderId);
            OrderTotal = reader.ReadDecimal("OrderTotal", OrderTotal);
            OwnerEmployeeId = reader.ReadInt32("OwnerEmployeeId", OwnerEmployeeId);
        }

        public void Write(IXmlWriter writer)
        {
            writer.WriteGuid("CustomerId", CustomerId);
            writer.WriteObject("Discounts", Discounts);
            writer.WriteDateTime("OrderCloseTime", OrderCloseTime);
            writer.WriteInt64("OrderId", OrderId);
            writer.WriteDecimal("OrderTotal", OrderTotal);
            writer.WriteInt32("OwnerEmployeeId", OwnerEmployeeId);
        }
        #endregion
    }
}
