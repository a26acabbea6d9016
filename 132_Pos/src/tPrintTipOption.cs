/*
 * Models tip option lines, each with an id, a name, a percent and the revenue centers it applies
 * to, plus list types for lines and for centers; all of them serialize in binary and XML. In
 * binary, the line list writes a count and then each line. Each line writes its fields and then
 * its center list, which writes its own count and each center's Id and RevenueCenterId. XML nests
 * the same way, with lines as PrintTipOptionLine elements and centers as RevenueCenter items
 * inside a RevenueCenters wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Core;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    [Serializable]
    public class PrintTipOptionLine: IUniqueKeyInt32, ISerialize, IXmlSerialize
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public decimal Percent { get; set; }
        public PrintTipOptionLineRevenueCenters RevenueCenters { get; set; }

        public PrintTipOptionLine()
        {
            // Starts RevenueCenters as an empty list instead of null, so a new line can take
            // centers at once.
            RevenueCenters =  new PrintTipOptionLineRevenueCenters();
        }

        #region Interface Implementation
        void ISerialize.Read(IReader reader)
        {
            this.Id = reader.ReadInt32();
            Name = reader.ReadString();
            Percent = reader.ReadDecimal();
            // The binary read replaces the constructor's list with the one read from the stream,
            // and this must come last, as it does in Write.
            RevenueCenters = reader.ReadObject<PrintTipOptionLineRevenueCenters>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Id);
            writer.WriteString(this.Name);
            writer.WriteDecimal(this.Percent);
            writer.WriteObject(this.RevenueCenters);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            this.Id = reader.ReadInt32("Id", this.Id);
            Name = reader.ReadString("Name", Name);
            Percent = reader.ReadDecimal("Percent", Percent);
            // The wrapper element RevenueCenters and the item element RevenueCenter must match the
            // names Write uses. The current list is passed as the fallback when the element is
            // absent.
            RevenueCenters = reader.ReadObjectList<PrintTipOptionLineRevenueCenters, PrintTipOptionLineRevenueCenter>(
                "RevenueCenters", "RevenueCenter", RevenueCenters);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", this.Id);
            writer.WriteString("Name", Name);
            writer.WriteDecimal("Percent", Percent);
            writer.WriteObjectList("RevenueCenters", "RevenueCenter", this.RevenueCenters);
        }
        #endregion Interface Implementation
    }


    [Serializable]
    public class PrintTipOptionLines : List<PrintTipOptionLine>, ISerialize, IXmlSerialize
    {
        #region Interface Implementation
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Sizing Capacity from the count requires an empty list and a non-negative count, or
            // List throws ArgumentOutOfRangeException.
            this.Capacity = count;
            for (int i = 0; i < count; i++)
            {
                PrintTipOptionLine item = reader.ReadObject<PrintTipOptionLine>();
                this.Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach (var item in this)
            {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Read and write both use PrintTipOptionLine as the element name for each line.
            reader.ReadObjectListItems("PrintTipOptionLine", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("PrintTipOptionLine", this);
        }
        #endregion
    }

    [Serializable]
    public class PrintTipOptionLineRevenueCenters : List<PrintTipOptionLineRevenueCenter>, ISerialize, IXmlSerialize
    {
        #region Interface Implementation
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // The same Capacity rule applies here: the list must be empty and the count must not
            // be negative.
            this.Capacity = count;
            for (int i = 0; i < count; i++)
            {
                PrintTipOptionLineRevenueCenter item = reader.ReadObject<PrintTipOptionLineRevenueCenter>();
                this.Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach (var item in this)
            {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // This uses the same RevenueCenter item name that a line passes when it writes its
            // nested list.
            reader.ReadObjectListItems("RevenueCenter", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("RevenueCenter", this);
        }
        #endregion
    }


    [Serializable]
    public class PrintTipOptionLineRevenueCenter : IUniqueKeyInt32, ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Id is the key this entry exposes through IUniqueKeyInt32, and RevenueCenterId is a
        /// separate value serialized right after it.
        /// </summary>
        public int Id { get; set; }
        public int RevenueCenterId { get; set; }
        

        #region Interface Implementation
        void ISerialize.Read(IReader reader)
        {
            // Binary order is Id and then RevenueCenterId, matching Write.
            this.Id = reader.ReadInt32();
            RevenueCenterId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Id);
            writer.WriteInt32(this.RevenueCenterId);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each read keeps the current value when its element is absent.
            this.Id = reader.ReadInt32("Id", this.Id);
            RevenueCenterId = reader.ReadInt32("RevenueCenterId", RevenueCenterId);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", this.Id);
            writer.WriteInt32("RevenueCenterId", this.RevenueCenterId);
        }
        #endregion Interface Implementation
    }
}
