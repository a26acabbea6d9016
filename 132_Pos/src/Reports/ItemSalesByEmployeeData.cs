/*
 * Carries the rows of an item sales by employee report through an IReader/IWriter stream, and each
 * type carries XmlSerializeIgnore. ItemSalesByEmployeeData writes its base report fields and then
 * one ItemSalesByEmployeeDetails list. That list writes a row count followed by each row's two
 * strings and three decimals. Read mirrors Write step for step, so the two must be changed
 * together.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pos.Reports
{
    using Syrator.Foundation;


    [XmlSerializeIgnore]
    public class ItemSalesByEmployeeData : ReportData
    {
        public ItemSalesByEmployeeDetails Details { get; set; }

        public ItemSalesByEmployeeData()
        {
            // Starts with an empty list so a freshly built report has a collection to fill and
            // write.
            Details = new ItemSalesByEmployeeDetails();
        }

        public ItemSalesByEmployeeData(ItemSalesByEmployeeDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Comes after base.Read to match Write, which puts the base fields first.
            this.Details = reader.ReadObject<ItemSalesByEmployeeDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(this.Details);
        }
    }

    [XmlSerializeIgnore]
    public class ItemSalesByEmployeeDetail : ISerialize
    {
        public string EmployeeName { get; set; }
        public string ItemName { get; set; }
        /// <summary>
        /// Quantity, average price and total are stored and serialized separately; nothing here
        /// derives one from the others.
        /// </summary>
        public decimal QuantitySold { get; set; }
        public decimal AveragePrice { get; set; }
        public decimal TotalSales { get; set; }

        #region Serialization

        /// <summary>
        /// Reads from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // Field order here must match Write exactly; a mismatch shifts every later value in
            // the stream.
            EmployeeName = reader.ReadString();
            ItemName = reader.ReadString();
            QuantitySold = reader.ReadDecimal();
            AveragePrice = reader.ReadDecimal();
            TotalSales = reader.ReadDecimal();
        }

        /// <summary>
        /// Writes to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(EmployeeName);
            writer.WriteString(ItemName);
            writer.WriteDecimal(QuantitySold);
            writer.WriteDecimal(AveragePrice);
            writer.WriteDecimal(TotalSales);
        }
        #endregion
    }

    [XmlSerializeIgnore]
    public sealed class ItemSalesByEmployeeDetails : List<ItemSalesByEmployeeDetail>, ISerialize
    {
        #region Serialization

        /// <summary>
        /// Reads from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Preallocates for the stored count; a negative count makes the Capacity setter throw
            // before any row is read.
            Capacity = count;
            for (int i = 0; i < count; i++)
            {
                var val = reader.ReadObject<ItemSalesByEmployeeDetail>();
                Add(val);
            }
        }

        /// <summary>
        /// Writes to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            // Writes the count ahead of the rows so Read knows how many to consume.
            writer.WriteInt32(Count);
            foreach (ItemSalesByEmployeeDetail row in this)
            {
                writer.WriteObject(row);
            }
        }
        #endregion
    }

}
