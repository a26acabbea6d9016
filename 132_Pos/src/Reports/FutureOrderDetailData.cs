using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>The data for the Future Order Detail report.</summary>
    public class FutureOrderDetailData : ReportData
    {
        /// <summary>Gets or sets the details.</summary>
        /// <value>The details.</value>
        public FutureOrderDetailDetails Details { get; set; }

        /// <summary>Create a new instance of <see cref="FutureOrderDetailData"/>.</summary>
        public FutureOrderDetailData()
        {
            // Details starts empty; the XML Read also passes this instance in as the fallback
            // value.
            Details = new FutureOrderDetailDetails();
        }

        /// <summary>Create a new instance of <see cref="FutureOrderDetailData"/>.</summary>
        /// <param name="details"></param>
        public FutureOrderDetailData(FutureOrderDetailDetails details)
        {
            Details = details;
        }

        /// <summary>Deserialize from a stream</summary>
        /// <param name="reader"></param>
        protected override void Read(IReader reader)
        {
            // The binary form writes base fields then Details; Read follows that order.
            base.Read(reader);
            Details = reader.ReadObject<FutureOrderDetailDetails>();
        }

        /// <summary>Serialize to a stream</summary>
        /// <param name="writer"></param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }

        /// <summary>Deserialize from xml.</summary>
        /// <param name="reader"></param>
        protected override void Read(IXmlReader reader)
        {
            // Base XML content is read first, then the list under a Details element with one
            // Detail element per item; the current Details is passed in as the value to fall back
            // on.
            base.Read(reader);
            Details = reader.ReadObjectList<FutureOrderDetailDetails, FutureOrderDetailDetail>("Details", "Detail", Details);
        }

        /// <summary>Serialize to xml.</summary>
        /// <param name="writer"></param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            // The element names Details and Detail must match those used in the XML Read, or the
            // list will not be found when read back.
            writer.WriteObjectList("Details", "Detail", Details);
        }
    }

    /// <summary>The data for the Future Order Detail report.</summary>
    public class FutureOrderDetailDetail : ISerialize, IXmlSerialize
    {
        /// <summary>Gets or sets the delivery address.</summary>
        /// <value>The delivery address.</value>
        [SerializeNull]
        public string DeliveryAddress { get; set; }

        /// <summary>Gets or sets the item quantity.</summary>
        /// <value>The item quantity.</value>
        public int ItemQuantity { get; set; }

        /// <summary>Gets or sets the item modifiers.</summary>
        /// <value>The item modifiers.</value>
        public string ItemModifiers { get; set; }

        /// <summary>Gets or sets the name of the item.</summary>
        /// <value>The name of the item.</value>
        public string ItemName { get; set; }

        /// <summary>Gets or sets the item price.</summary>
        /// <value>The item price.</value>
        public decimal ItemPrice { get; set; }

        /// <summary>Gets or sets the location.</summary>
        /// <value>The location.</value>
        public string Location { get; set; }

        /// <summary>Gets or sets the order balance due.</summary>
        /// <value>The order balance due.</value>
        public decimal OrderBalanceDue { get; set; }

        /// <summary>Gets or sets the order deposits.</summary>
        /// <value>The order deposits.</value>
        public decimal OrderDeposits { get; set; }

        /// <summary>Gets or sets the order discounts.</summary>
        /// <value>The order discounts.</value>
        public decimal OrderDiscounts { get; set; }

        /// <summary>Gets or sets the order id.</summary>
        /// <value>The order id.</value>
        public long OrderId { get; set; }

        /// <summary>Gets or sets the order id formatted.</summary>
        /// <value>The order id formatted.</value>
        public string OrderIdFormatted { get; set; }

        /// <summary>Gets or sets the name of the order.</summary>
        /// <value>The name of the order.</value>
        public string OrderName { get; set; }
        
        /// <summary>Gets or sets the order destination.</summary>
        /// <value>The order destination.</value>
        public string OrderDestination { get; set; }

        /// <summary>Gets or sets the order promotions.</summary>
        /// <value>The order promotions.</value>
        public decimal OrderPromotions { get; set; }

        /// <summary>Gets or sets the order service charges.</summary>
        /// <value>The order service charges.</value>
        public decimal OrderServiceCharges { get; set; }

        /// <summary>Gets or sets the order total.</summary>
        /// <value>The order total.</value>
        public decimal OrderTotal { get; set; }

        /// <summary>Gets or sets the pickup date time.</summary>
        /// <value>The pickup date time.</value>
        public DateTime PickupDateTime { get; set; }

        /// <summary>Gets or sets the rounding.</summary>
        /// <value>The rounding.</value>
        public decimal Rounding { get; set; }

        /// <summary>
        /// Eighteen fields are read in the fixed order Write emits them; only DeliveryAddress is
        /// null-aware, matching its SerializeNull marking, and any change must be made on both
        /// sides.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            DeliveryAddress = reader.ReadStringNull();
            ItemQuantity = reader.ReadInt32();
            ItemModifiers = reader.ReadString();
            ItemName = reader.ReadString();
            ItemPrice = reader.ReadDecimal();
            Location = reader.ReadString();
            OrderBalanceDue = reader.ReadDecimal();
            OrderDeposits = reader.ReadDecimal();
            OrderDiscounts = reader.ReadDecimal();
            // OrderId is Int64 here and in Write; changing the width on one side shifts every
            // later field.
            OrderId = reader.ReadInt64();
            OrderIdFormatted = reader.ReadString();
            OrderName = reader.ReadString();
            OrderDestination = reader.ReadString();
            OrderPromotions = reader.ReadDecimal();
            OrderServiceCharges = reader.ReadDecimal();
            OrderTotal = reader.ReadDecimal();
            PickupDateTime = reader.ReadDateTime();
            Rounding = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteStringNull(DeliveryAddress);
            writer.WriteInt32(ItemQuantity);
            writer.WriteString(ItemModifiers);
            writer.WriteString(ItemName);
            writer.WriteDecimal(ItemPrice);
            writer.WriteString(Location);
            writer.WriteDecimal(OrderBalanceDue);
            writer.WriteDecimal(OrderDeposits);
            writer.WriteDecimal(OrderDiscounts);
            writer.WriteInt64(OrderId);
            writer.WriteString(OrderIdFormatted);
            writer.WriteString(OrderName);
            writer.WriteString(OrderDestination);
            writer.WriteDecimal(OrderPromotions);
            writer.WriteDecimal(OrderServiceCharges);
            writer.WriteDecimal(OrderTotal);
            writer.WriteDateTime(PickupDateTime);
            writer.WriteDecimal(Rounding);
        }

        /// <summary>
        /// Each XML read passes the current property value as the fallback, so the element names
        /// must match those in the XML Write exactly.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            DeliveryAddress = reader.ReadString("DeliveryAddress", DeliveryAddress);
            ItemQuantity = reader.ReadInt32("ItemQuantity", ItemQuantity);
            ItemModifiers = reader.ReadString("ItemModifiers", ItemModifiers);
            ItemName = reader.ReadString("ItemName", ItemName);
            ItemPrice = reader.ReadDecimal("ItemPrice", ItemPrice);
            Location = reader.ReadString("Location", Location);
            OrderBalanceDue = reader.ReadDecimal("OrderBalanceDue", OrderBalanceDue);
            OrderDeposits = reader.ReadDecimal("OrderDeposits", OrderDeposits);
            OrderDiscounts = reader.ReadDecimal("OrderDiscounts", OrderDiscounts);
            OrderId = reader.ReadInt64("OrderId", OrderId);
            OrderIdFormatted = reader.ReadString("OrderIdFormatted", OrderIdFormatted);
            OrderName = reader.ReadString("OrderName", OrderName);
            OrderDestination = reader.ReadString("OrderDestination", OrderDestination);
            OrderPromotions = reader.ReadDecimal("OrderPromotions", OrderPromotions);
            OrderServiceCharges = reader.ReadDecimal("OrderServiceCharges", OrderServiceCharges);
            OrderTotal = reader.ReadDecimal("OrderTotal", OrderTotal);
            PickupDateTime = reader.ReadDateTime("PickupDateTime", PickupDateTime);
            Rounding = reader.ReadDecimal("Rounding", Rounding);
        }

        /// <summary>
        /// The element names here are the XML contract read back by the XML Read and must stay
        /// identical on both sides.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteString("DeliveryAddress", DeliveryAddress);
            writer.WriteInt32("ItemQuantity", ItemQuantity);
            writer.WriteString("ItemModifiers", ItemModifiers);
            writer.WriteString("ItemName", ItemName);
            writer.WriteDecimal("ItemPrice", ItemPrice);
            writer.WriteString("Location", Location);
            writer.WriteDecimal("OrderBalanceDue", OrderBalanceDue);
            writer.WriteDecimal("OrderDeposits", OrderDeposits);
            writer.WriteDecimal("OrderDiscounts", OrderDiscounts);
            writer.WriteInt64("OrderId", OrderId);
            writer.WriteString("OrderIdFormatted", OrderIdFormatted);
            writer.WriteString("OrderName", OrderName);
            writer.WriteString("OrderDestination", OrderDestination);
            writer.WriteDecimal("OrderPromotions", OrderPromotions);
            writer.WriteDecimal("OrderServiceCharges", OrderServiceCharges);
            writer.WriteDecimal("OrderTotal", OrderTotal);
            writer.WriteDateTime("PickupDateTime", PickupDateTime);
            writer.WriteDecimal("Rounding", Rounding);
        }
    }

    /// <summary>The data for the Future Order Detail report.</summary>
    public sealed class FutureOrderDetailDetails : List<FutureOrderDetailDetail>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Capacity is presized from the stream count; a negative count throws.
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var value = reader.ReadObject<FutureOrderDetailDetail>();
                Add(value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var value in this)
            {
                writer.WriteObject(value);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Items are read from elements named FutureOrderDetailDetail and added to this list;
            // the name must match the one written in the XML Write.
            reader.ReadObjectListItems<FutureOrderDetailDetail>("FutureOrderDetailDetail", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("FutureOrderDetailDetail", this);
        }
    }
}
