using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>The data for the Revenue Center Sales By Destination report.</summary>
    public class RevenueCenterSalesByDestinationData : ReportData
    {
        /// <summary>Gets or sets the details.</summary>
        /// <value>The details.</value>
        public RevenueCenterSalesByDestinationDetails Details { get; set; }

        /// <summary>Create a new instance of <see cref="RevenueCenterSalesByDestinationData" />.</summary>
        public RevenueCenterSalesByDestinationData()
        {
            // The default constructor supplies an empty list so Details is non-null until a Read
            // or the caller replaces it.
            Details = new RevenueCenterSalesByDestinationDetails();
        }

        /// <summary>Create a new instance of <see cref="RevenueCenterSalesByDestinationData" />.</summary>
        /// <param name="details"></param>
        public RevenueCenterSalesByDestinationData(RevenueCenterSalesByDestinationDetails details)
        {
            // This constructor stores the given list as is, including null if null is passed.
            Details = details;
        }

        /// <summary>Deserialize from a stream</summary>
        /// <param name="reader"></param>
        protected override void Read(IReader reader)
        {
            // The base report fields come first in the stream, so base.Read must run before
            // Details to stay aligned with Write.
            base.Read(reader);
            Details = reader.ReadObject<RevenueCenterSalesByDestinationDetails>();
        }

        /// <summary>Serialize to a stream</summary>
        /// <param name="writer"></param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }

    /// <summary>The details for the <see cref="RevenueCenterSalesByDestinationData" /> class.</summary>
    public class RevenueCenterSalesByDestinationDetail : ISerialize
    {
        /// <summary>Gets or sets the Destination Id.</summary>
        /// <value>The Destination Id.</value>
        public int DestinationId { get; set; }

        /// <summary>Gets or sets the destination.</summary>
        /// <value>The Destination.</value>
        public string Destination { get; set; }

        /// <summary>Gets or sets the RevenueCenter Id.</summary>
        /// <value>RevenueCenter Id.</value>
        public int RevenuCenterId { get; set; }

        /// <summary>Gets or sets the RevenueCenter.</summary>
        /// <value>The RevenueCenter.</value>
        public string RevenuCenter { get; set; }

        /// <summary>Gets or sets the net sale amount.</summary>
        /// <value>The net sale amount.</value>
        public decimal NetSales { get; set; }

        /// <summary>
        /// Field order (destination id and name, revenue center id and name, net sales) must match
        /// Write one for one.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            DestinationId = reader.ReadInt32();
            Destination = reader.ReadString();
            RevenuCenterId = reader.ReadInt32();
            RevenuCenter = reader.ReadString();
            NetSales = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(DestinationId);
            writer.WriteString(Destination);
            writer.WriteInt32(RevenuCenterId);
            writer.WriteString(RevenuCenter);
            writer.WriteDecimal(NetSales);
        }
    }

    /// <summary>A list of <see cref="RevenueCenterSalesByDestinationDetail" /> objects.</summary>
    public sealed class RevenueCenterSalesByDestinationDetails : List<RevenueCenterSalesByDestinationDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Capacity is set from the count before adding so the list allocates once; a negative
            // count makes the Capacity setter throw.
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var value = reader.ReadObject<RevenueCenterSalesByDestinationDetail>();
                Add(value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The element count is written first so Read can size the list and know when to stop.
            writer.WriteInt32(Count);
            foreach (var value in this)
            {
                writer.WriteObject(value);
            }
        }
    }
}
