/*
 * Serializes item availability data. FohItemAvailabilityData writes the base report fields, then a
 * FohItemAvailabilityDetails list stored as a count followed by each item's name and quantity.
 * Read follows Write step for step.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    public class FohItemAvailabilityData : ReportData
    {
        public FohItemAvailabilityDetails Details { get; set; }

        public FohItemAvailabilityData()
        {
            Details = new FohItemAvailabilityDetails();

        }

        public FohItemAvailabilityData(FohItemAvailabilityDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Details = reader.ReadObject<FohItemAvailabilityDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);

        }
    }
    
    public class FohItemAvailabilityDetail : ISerialize
    {
        /// <summary>
        /// ItemName is read and written with the Null variants of the string calls, unlike the
        /// other detail strings here. The Read and Write pair must stay on those variants together.
        /// </summary>
        [SerializeNull]
        public string ItemName { get; set; }
        public int Quantity { get; set; }

        void ISerialize.Read(IReader reader)
        {
            this.ItemName = reader.ReadStringNull();
            this.Quantity = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteStringNull(this.ItemName);
            writer.WriteInt32(this.Quantity);
        }
    }

    [XmlSerializeIgnore]
    public sealed class FohItemAvailabilityDetails : List<FohItemAvailabilityDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Pre-sizes the list from the stored count; a negative count throws from the Capacity
            // setter.
            Capacity = count;
            for (int index = 0; index < count; ++index)
            {
                FohItemAvailabilityDetail detail = reader.ReadObject<FohItemAvailabilityDetail>();
                Add(detail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (FohItemAvailabilityDetail detail in this)
            {
                writer.WriteObject(detail);
            }
        }

    }
}
