/*
 * Holds a report comparing two item groups per employee, with order and group counts, and moves it
 * through the stream format. ItemGroupComparisonByEmployeeData extends ReportData and writes the
 * two group names and then its detail list after the base fields. The list writes a count and then
 * each ItemGroupComparisonByEmployeeDetail. Each detail moves location, employee, order count and
 * the two group counts in one fixed order.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class ItemGroupComparisonByEmployeeData : ReportData
    {
        public string Group1Name { get; set; }
        public string Group2Name { get; set; }
        public ItemGroupComparisonByEmployeeDetails Details { get; set; }

        public ItemGroupComparisonByEmployeeData()
        {
            // Only Details is created here. The group names stay null until set or read.
            Details = new ItemGroupComparisonByEmployeeDetails();
        }

        /// <summary>
        /// Takes the caller's list instance as Details without copying it.
        /// </summary>
        public ItemGroupComparisonByEmployeeData(
            string group1Name,
            string group2Name,
            ItemGroupComparisonByEmployeeDetails details)
        {
            Group1Name = group1Name;
            Group2Name = group2Name;
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            // The stream order is base fields, then both group names, then details. Write uses the
            // same order, and Read must follow it.
            base.Read(reader);
            Group1Name = reader.ReadString();
            Group2Name = reader.ReadString();
            Details = reader.ReadObject<ItemGroupComparisonByEmployeeDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteString(Group1Name);
            writer.WriteString(Group2Name);
            writer.WriteObject(Details);
        }
    }

    [XmlSerializeIgnore]
    public class ItemGroupComparisonByEmployeeDetail : ISerialize
    {
        public string LocationName { get; set; }
        public string EmployeeName { get; set; }
        public int OrderCount { get; set; }
        /// <summary>
        /// ItemGroup1Count pairs with Group1Name and ItemGroup2Count with Group2Name on the report
        /// object.
        /// </summary>
        public int ItemGroup1Count { get; set; }
        public int ItemGroup2Count { get; set; }

        public ItemGroupComparisonByEmployeeDetail()
        {
        }

        void ISerialize.Read(IReader reader)
        {
            LocationName = reader.ReadString();
            EmployeeName = reader.ReadString();
            // Three counts follow the two names. Swapping any two reads here without changing
            // Write would exchange their values.
            OrderCount = reader.ReadInt32();
            ItemGroup1Count = reader.ReadInt32();
            ItemGroup2Count = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(LocationName);
            writer.WriteString(EmployeeName);
            writer.WriteInt32(OrderCount);
            writer.WriteInt32(ItemGroup1Count);
            writer.WriteInt32(ItemGroup2Count);
        }
    }

    [XmlSerializeIgnore]
    public sealed class ItemGroupComparisonByEmployeeDetails : List<ItemGroupComparisonByEmployeeDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Presizes for the incoming count. A negative count throws from the Capacity setter.
            Capacity = count;
            for (var index = 0; index < count; ++index)
            {
                var arg = reader.ReadObject<ItemGroupComparisonByEmployeeDetail>();
                Add(arg);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // Read uses this leading count to know how many details follow.
            writer.WriteInt32(Count);
            foreach (var itemGroupComparisonByEmployeeDetail in this)
            {
                writer.WriteObject(itemGroupComparisonByEmployeeDetail);
            }
        }
    }
}
