using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>
    /// Sales by Section Discount Data
    /// </summary>
    public class SalesBySectionDiscount : ISerialize
    {
        /// <summary>
        /// Gets and sets the discount identifier
        /// </summary>
        public int DiscountId { get; set; }

        /// <summary>
        /// Gets and sets the sections.
        /// </summary>
        public SalesBySectionDiscountSections Sections { get; set; }

        /// <summary>
        /// Sections starts empty so a new discount needs no null check.
        /// </summary>
        public SalesBySectionDiscount()
        {
            Sections = new SalesBySectionDiscountSections();
        }

        void ISerialize.Read(IReader reader)
        {
            DiscountId = reader.ReadInt32();
            // Read replaces the Sections instance rather than merging into it.
            Sections = reader.ReadObject<SalesBySectionDiscountSections>();
        }

        void ISerialize.Write( IWriter writer)
        {
            writer.WriteInt32(DiscountId);
            writer.WriteObject(Sections);
        }
    }

    /// <summary>
    /// Sales by Section Discount Section Data
    /// </summary>
    public class SalesBySectionDiscountSection : ISerialize
    {
        /// <summary>
        /// Gets and sets the section identifier
        /// </summary>
        public int SectionId { get; set; }

        /// <summary>
        /// Gets and sets the amount.
        /// </summary>
        public decimal Amount { get; set; }

        public SalesBySectionDiscountSection()
        {
        }

        /// <summary>
        /// SectionId is left at 0, and the dictionary key is what locates this entry.
        /// </summary>
        public SalesBySectionDiscountSection( decimal amount )
        {
            Amount = amount;
        }

        void ISerialize.Read(IReader reader)
        {
            SectionId = reader.ReadInt32();
            Amount = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(SectionId);
            writer.WriteDecimal(Amount);
        }
    }

    /// <summary>
    /// Sales by Section Discounts
    /// </summary>
    public class SalesBySectionDiscounts : Dictionary<int, SalesBySectionDiscount>, ISerialize
    {
        /// <summary>
        /// Reads in the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read( IReader reader )
        {
            // Entries are added to whatever is already in the dictionary. A duplicate key throws
            // during the read.
            int itemCnt = reader.ReadInt32();
            for( int i = 0; i < itemCnt; ++i )
            {
                int itemId = reader.ReadInt32();
                var item = reader.ReadObject<SalesBySectionDiscount>();
                base.Add( itemId, item );
            }
        }

        /// <summary>
        /// Writes out the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write( IWriter writer )
        {
            // Pairs are written as the key followed by the discount. Read expects this same
            // layout.
            writer.WriteInt32( Count );
            foreach( var kvp in this )
            {
                int itemId = kvp.Key;
                writer.WriteInt32( itemId );

                SalesBySectionDiscount item = kvp.Value;
                writer.WriteObject( item );
            }
        }
    }

    /// <summary>
    /// Sales by Section Discount Sections
    /// </summary>
    public class SalesBySectionDiscountSections : Dictionary<int, SalesBySectionDiscountSection>, ISerialize
    {
        /// <summary>
        /// Reads in the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // There is no clear before adding, so a repeated key in the stream or an existing key
            // throws.
            int itemCnt = reader.ReadInt32();
            for (int i = 0; i < itemCnt; ++i)
            {
                int itemId = reader.ReadInt32();
                var item = reader.ReadObject<SalesBySectionDiscountSection>();
                base.Add(itemId, item);
            }
        }

        /// <summary>
        /// Writes out the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var kvp in this)
            {
                int itemId = kvp.Key;
                writer.WriteInt32(itemId);

                SalesBySectionDiscountSection item = kvp.Value;
                writer.WriteObject(item);
            }
        }
    }

}
