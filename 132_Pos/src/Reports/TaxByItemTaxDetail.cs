/*
 * Defines a single tax as id and name, and a list of those taxes attached to a menu item. Both
 * serialize positionally, the list as a 32-bit count followed by each tax written via WriteObject.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    /// <summary>
    /// Contains information about a single tax. Ex. 6.25% NY
    /// </summary>
    [XmlSerializeIgnore]
    public class TaxByItemTaxDetail : ISerialize
    {
        public int TaxId { get; set; }
        public string TaxName { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // Read must mirror Write: id first, then name.
            TaxId = reader.ReadInt32();
            TaxName = reader.ReadString();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(TaxId);
            writer.WriteString(TaxName);
        }
    }

    /// <summary>
    /// Contains information about all the taxes associated with a menu item
    /// </summary>
    [XmlSerializeIgnore]
    public sealed class TaxByItemTaxDetails : List<TaxByItemTaxDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            Capacity = count;
            for (int i = 0; i < count; ++i)
            {
                TaxByItemTaxDetail taxByItemTaxDetail = reader.ReadObject<TaxByItemTaxDetail>();
                // Unlike the other list types here, this calls Add without base, which resolves to
                // the same List Add since the class does not redefine it.
                Add(taxByItemTaxDetail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (TaxByItemTaxDetail taxByItemTaxDetail in this)
            {
                writer.WriteObject(taxByItemTaxDetail);
            }
        }
    }
}
