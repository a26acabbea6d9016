using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>
    /// Sales by Section Promotion Data
    /// </summary>
    public class SalesBySectionPromotion : ISerialize
    {
        /// <summary>
        /// Gets and sets the promotion identifier
        /// </summary>
        public int PromotionId { get; set; }

        /// <summary>
        /// Gets and sets the sections.
        /// </summary>
        public SalesBySectionPromotionSections Sections { get; set; }

        /// <summary>
        /// Sections starts empty so a new promotion needs no null check.
        /// </summary>
        public SalesBySectionPromotion()
        {
            Sections = new SalesBySectionPromotionSections();
        }

        void ISerialize.Read(IReader reader)
        {
            PromotionId = reader.ReadInt32();
            // Read replaces the Sections instance rather than merging into it.
            Sections = reader.ReadObject<SalesBySectionPromotionSections>();
        }

        void ISerialize.Write( IWriter writer)
        {
            writer.WriteInt32(PromotionId);
            writer.WriteObject(Sections);
        }
    }

    /// <summary>
    /// Sales by Section Promotion Section Data
    /// </summary>
    public class SalesBySectionPromotionSection : ISerialize
    {
        /// <summary>
        /// Gets and sets the section identifier
        /// </summary>
        public int SectionId { get; set; }

        /// <summary>
        /// Gets and sets the amount.
        /// </summary>
        public decimal Amount { get; set; }

        public SalesBySectionPromotionSection()
        {
        }

        /// <summary>
        /// SectionId is left at 0, and the dictionary key is what locates this entry.
        /// </summary>
        public SalesBySectionPromotionSection( decimal amount )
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
    /// Sales by Section Promotions
    /// </summary>
    public class SalesBySectionPromotions : Dictionary<int, SalesBySectionPromotion>, ISerialize
    {
        /// <summary>
        /// Reads in the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read( IReader reader )
        {
            // Entries are added to the current contents. A duplicate key throws partway through
            // the read.
            int itemCnt = reader.ReadInt32();
            for( int i = 0; i < itemCnt; ++i )
            {
                int itemId = reader.ReadInt32();
                var item = reader.ReadObject<SalesBySectionPromotion>();
                base.Add( itemId, item );
            }
        }

        /// <summary>
        /// Writes out the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write( IWriter writer )
        {
            // Pairs are written as the key followed by the promotion. Read expects this same
            // layout.
            writer.WriteInt32( Count );
            foreach( var kvp in this )
            {
                int itemId = kvp.Key;
                writer.WriteInt32( itemId );

                SalesBySectionPromotion item = kvp.Value;
                writer.WriteObject( item );
            }
        }
    }

    /// <summary>
    /// Sales by Section Promotion Sections
    /// </summary>
    public class SalesBySectionPromotionSections : Dictionary<int, SalesBySectionPromotionSection>, ISerialize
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
                var item = reader.ReadObject<SalesBySectionPromotionSection>();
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

                SalesBySectionPromotionSection item = kvp.Value;
                writer.WriteObject(item);
            }
        }
    }


}
