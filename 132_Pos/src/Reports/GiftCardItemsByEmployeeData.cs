/*
 * Holds a gift-card-items-by-employee report and moves it through the stream format.
 * GiftCardItemsByEmployeeData extends ReportData and appends its detail list after the base
 * fields. GiftCardItemsByEmployeeDetails writes a count and then each
 * GiftCardItemsByEmployeeDetail. Each detail moves location, employee, item name, item type, count
 * and value in one fixed order. Read must mirror Write field for field, since nothing in the
 * stream labels the values.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class GiftCardItemsByEmployeeData : ReportData
    {
        public GiftCardItemsByEmployeeDetails Details { get; set; }

        public GiftCardItemsByEmployeeData()
        {
            Details = new GiftCardItemsByEmployeeDetails();
        }

        /// <summary>
        /// Keeps the caller's list instance as Details, so later changes to that list appear in
        /// this report.
        /// </summary>
        public GiftCardItemsByEmployeeData(GiftCardItemsByEmployeeDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            // The base fields come first in the stream, so base.Read must run before Details is
            // read, just as Write calls base.Write first.
            base.Read(reader);
            Details = reader.ReadObject<GiftCardItemsByEmployeeDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }

    [XmlSerializeIgnore]
    public class GiftCardItemsByEmployeeDetail : ISerialize
    {
        public string LocationName { get; set; }
        public string EmployeeName { get; set; }
        public string ItemName { get; set; }
        public GiftCardItemType ItemType { get; set; }
        public int Count { get; set; }
        public decimal Value { get; set; }

        /// <summary>
        /// The parameterless constructor leaves every field at its default until Read or the
        /// setters fill it.
        /// </summary>
        public GiftCardItemsByEmployeeDetail()
        {
        }

        public GiftCardItemsByEmployeeDetail(
            string locationName,
            string employeeName,
            string itemName,
            GiftCardItemType itemType,
            int count,
            decimal value)
        {
            LocationName = locationName;
            EmployeeName = employeeName;
            ItemName = itemName;
            ItemType = itemType;
            Count = count;
            Value = value;
        }

        void ISerialize.Read(IReader reader)
        {
            LocationName = reader.ReadString();
            EmployeeName = reader.ReadString();
            ItemName = reader.ReadString();
            // The item type travels as a single byte, so only enum values from 0 to 255 come back
            // unchanged after a round trip.
            ItemType = (GiftCardItemType) reader.ReadByte();
            Count = reader.ReadInt32();
            Value = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(LocationName);
            writer.WriteString(EmployeeName);
            writer.WriteString(ItemName);
            writer.WriteByte((byte) ItemType);
            writer.WriteInt32(Count);
            writer.WriteDecimal(Value);
        }
    }

    [XmlSerializeIgnore]
    public sealed class GiftCardItemsByEmployeeDetails : List<GiftCardItemsByEmployeeDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Presizes the list to the incoming count. A negative count makes the Capacity setter
            // throw ArgumentOutOfRangeException before any item is read.
            Capacity = count;
            for (var index = 0; index < count; ++index)
            {
                var arg = reader.ReadObject<GiftCardItemsByEmployeeDetail>();
                Add(arg);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The count prefix tells Read how many detail objects follow.
            writer.WriteInt32(Count);
            foreach (var giftCardItemsByEmployeeDetail in this)
            {
                writer.WriteObject(giftCardItemsByEmployeeDetail);
            }
        }
    }
}
