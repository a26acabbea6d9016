using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>
    /// Sales by Section Day Part Data
    /// </summary>
    public class SalesBySectionDayPart : ISerialize
    {
        /// <summary>
        /// Gets and sets the day part identifier
        /// </summary>
        public int DayPartId { get; set; }

        /// <summary>
        /// Gets and sets the sections.
        /// </summary>
        public SalesBySectionDayPartSections Sections { get; set; }

        /// <summary>
        /// Sections starts empty so a new day part needs no null check.
        /// </summary>
        public SalesBySectionDayPart()
        {
            Sections = new SalesBySectionDayPartSections();
        }

        void ISerialize.Read(IReader reader)
        {
            DayPartId = reader.ReadInt32();
            // Read replaces the Sections instance rather than merging into it.
            Sections = reader.ReadObject<SalesBySectionDayPartSections>();
        }

        void ISerialize.Write( IWriter writer)
        {
            writer.WriteInt32(DayPartId);
            writer.WriteObject(Sections);
        }
    }

    /// <summary>
    /// Sales by Section Day Part Section Data
    /// </summary>
    public class SalesBySectionDayPartSection : ISerialize
    {
        /// <summary>
        /// Gets and sets the section identifier.
        /// </summary>
        public int SectionId { get; set; }

        /// <summary>
        /// Gets and sets the order count.
        /// </summary>
        public int OrderCount { get; set; }

        /// <summary>
        /// Gets and sets the guest count.
        /// </summary>
        public decimal GuestCount { get; set; }

        /// <summary>
        /// Gets and sets the sales.
        /// </summary>
        public decimal Sales { get; set; }

        public SalesBySectionDayPartSection()
        {
        }

        /// <summary>
        /// SectionId is not set here and stays 0. The owning dictionary key identifies the section.
        /// </summary>
        public SalesBySectionDayPartSection( int nOrderCount, decimal nGuestCount, decimal dSales )
        {
            // Assign all internal variables
            OrderCount = nOrderCount;
            GuestCount = nGuestCount;
            Sales = dSales;
        }

        void ISerialize.Read(IReader reader)
        {
            // The field order must match Write: section id, order count, guest count, sales.
            SectionId = reader.ReadInt32();
            OrderCount = reader.ReadInt32();
            // GuestCount is a decimal on the wire, so fractional guest counts round-trip.
            GuestCount = reader.ReadDecimal();
            Sales = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(SectionId);
            writer.WriteInt32(OrderCount);
            writer.WriteDecimal(GuestCount);
            writer.WriteDecimal(Sales);
        }
    }

    /// <summary>
    /// Sales by Section Revenue Center Section Data
    /// </summary>
    public class SalesBySectionRevenueCenterSection : ISerialize
    {
        /// <summary>
        /// Gets and sets the section identifier.
        /// </summary>
        public int SectionId { get; set; }

        /// <summary>
        /// Gets and sets the sales.
        /// </summary>
        public decimal Sales { get; set; }

        public SalesBySectionRevenueCenterSection()
        {
        }

        /// <summary>
        /// SectionId is not set here and stays 0. The owning dictionary key identifies the section.
        /// </summary>
        public SalesBySectionRevenueCenterSection( decimal dSales )
        {
            // Assign all internal variables
            Sales = dSales;
        }

        /// <summary>
        /// The field order must match Write: section id, then sales.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            SectionId = reader.ReadInt32();
            Sales = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(SectionId);
            writer.WriteDecimal(Sales);
        }
    }

    /// <summary>
    /// Sales by Section Day Parts
    /// </summary>
    public class SalesBySectionDayParts : Dictionary<int, SalesBySectionDayPart>, ISerialize
    {
        /// <summary>
        /// Reads in the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read( IReader reader )
        {
            // Entries are added to the current contents without clearing them. A duplicate key
            // throws.
            int itemCnt = reader.ReadInt32();
            for( int i = 0; i < itemCnt; ++i )
            {
                int itemId = reader.ReadInt32();
                var item = reader.ReadObject<SalesBySectionDayPart>();
                base.Add( itemId, item );
            }
        }

        /// <summary>
        /// Writes out the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write( IWriter writer )
        {
            // Each entry is written as its key followed by the day part. Read expects this same
            // layout.
            writer.WriteInt32( Count );
            foreach( var kvp in this )
            {
                int itemId = kvp.Key;
                writer.WriteInt32( itemId );

                SalesBySectionDayPart item = kvp.Value;
                writer.WriteObject( item );
            }
        }
    }

    /// <summary>
    /// Sales by Section Revenue Center Sections
    /// </summary>
    public class SalesBySectionRevenueCenterSections : Dictionary<int, SalesBySectionRevenueCenterSection>, ISerialize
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
                var item = reader.ReadObject<SalesBySectionRevenueCenterSection>();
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

                SalesBySectionRevenueCenterSection item = kvp.Value;
                writer.WriteObject(item);
            }
        }
    }

    /// <summary>
    /// Sales by Section Day Part Sections
    /// </summary>
    public class SalesBySectionDayPartSections : Dictionary<int, SalesBySectionDayPartSection>, ISerialize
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
                var item = reader.ReadObject<SalesBySectionDayPartSection>();
                base.Add(itemId, item);
            }
        }

        /// <summary>
        /// Writes out the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            // Each entry is written as the section key followed by the section object, which holds
            // its own SectionId as well.
            writer.WriteInt32(Count);
            foreach (var kvp in this)
            {
                int itemId = kvp.Key;
                writer.WriteInt32(itemId);

                SalesBySectionDayPartSection item = kvp.Value;
                writer.WriteObject(item);
            }
        }
    }
}
