/*
 * Defines a menu item row with id, name and a nested list of taxes, plus a list of such rows.
 * Serialization nests, since each item writes its tax list through WriteObject inside the item
 * list.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    /// <summary>
    /// Contains summarized tax data for each unique combination of menu item and set of taxes.
    /// </summary>
    [XmlSerializeIgnore]
    public class TaxByItemItemDetail : ISerialize
    {
        public int ItemId { get; set; }
        public string ItemName { get; set; }
        public TaxByItemTaxDetails TaxDetails { get; set; }

        public TaxByItemItemDetail()
        {
            // Presets an empty tax list so a new item never has null TaxDetails.
            TaxDetails = new TaxByItemTaxDetails();
        }
        void ISerialize.Read(IReader reader)
        {
            ItemId = reader.ReadInt32();
            ItemName = reader.ReadString();
            // The tax list is read last, matching its position in Write.
            TaxDetails = reader.ReadObject<TaxByItemTaxDetails>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(ItemId);
            writer.WriteString(ItemName);
            writer.WriteObject(TaxDetails);
        }
    }

    [XmlSerializeIgnore]
    public sealed class TaxByItemItemDetails : List<TaxByItemItemDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Pre-sizes the list; a negative count makes the Capacity setter throw.
            Capacity = count;
            for (int i = 0; i < count; ++i)
            {
                TaxByItemItemDetail taxByItemItemDetail = reader.ReadObject<TaxByItemItemDetail>();
                base.Add(taxByItemItemDetail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (TaxByItemItemDetail taxByItemItemDetail in this)
            {
                writer.WriteObject(taxByItemItemDetail);
            }
        }
    }
}
