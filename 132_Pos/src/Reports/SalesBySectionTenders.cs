using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>
    /// Sales by Section Tender Data
    /// </summary>
    public class SalesBySectionTender : ISerialize
    {
        /// <summary>
        /// Gets and sets the tender identifier
        /// </summary>
        public int TenderId { get; set; }

        /// <summary>
        /// Gets and sets the sections.
        /// </summary>
        public SalesBySectionTenderSections Sections { get; set; }

        /// <summary>
        /// Sections starts out empty so a new tender can be filled without a null check.
        /// </summary>
        public SalesBySectionTender( )
        {
            Sections = new SalesBySectionTenderSections();
        }

        void ISerialize.Read( IReader reader )
        {
            TenderId = reader.ReadInt32();
            // Read replaces the Sections instance rather than merging into the existing one.
            Sections = reader.ReadObject<SalesBySectionTenderSections>();
        }

        void ISerialize.Write( IWriter writer )
        {
            writer.WriteInt32( TenderId );
            writer.WriteObject( Sections );
        }
    }

    /// <summary>
    /// Sales by Section Tender Section Data
    /// </summary>
    public class SalesBySectionTenderSection : ISerialize
    {
        /// <summary>
        /// Gets and sets the section identifier
        /// </summary>
        public int SectionId { get; set; }

        /// <summary>
        /// Gets and sets the amount.
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// The no-argument constructor is needed for ReadObject to create instances.
        /// </summary>
        public SalesBySectionTenderSection()
        {
        }

        /// <summary>
        /// SectionId stays 0 unless it is set later. The dictionary key and SectionId are written
        /// independently.
        /// </summary>
        public SalesBySectionTenderSection( decimal amount )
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
    /// Sales by Section Tenders
    /// </summary>
    public class SalesBySectionTenders : Dictionary<int, SalesBySectionTender>, ISerialize
    {
        /// <summary>
        /// Reads in the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read( IReader reader )
        {
            // Read adds to the existing contents without clearing them, so reading into a
            // non-empty instance can throw on a repeated key.
            int itemCnt = reader.ReadInt32();
            for( int i = 0; i < itemCnt; ++i )
            {
                int itemId = reader.ReadInt32();
                var item = reader.ReadObject<SalesBySectionTender>();
                base.Add( itemId, item );
            }
        }

        /// <summary>
        /// Writes out the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write( IWriter writer )
        {
            // Entries are written in dictionary enumeration order, and Read does not depend on
            // that order.
            writer.WriteInt32( Count );
            foreach( var kvp in this )
            {
                int itemId = kvp.Key;
                writer.WriteInt32( itemId );

                SalesBySectionTender item = kvp.Value;
                writer.WriteObject( item );
            }
        }
    }

    /// <summary>
    /// Sales by Section Tender Sections
    /// </summary>
    public class SalesBySectionTenderSections : Dictionary<int, SalesBySectionTenderSection>, ISerialize
    {
        /// <summary>
        /// Reads in the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read(IReader reader)
        {
            // The read appends to any existing entries. A key that is already present makes Add
            // throw.
            int itemCnt = reader.ReadInt32();
            for (int i = 0; i < itemCnt; ++i)
            {
                int itemId = reader.ReadInt32();
                var item = reader.ReadObject<SalesBySectionTenderSection>();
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

                SalesBySectionTenderSection item = kvp.Value;
                writer.WriteObject(item);
            }
        }
    }

}
