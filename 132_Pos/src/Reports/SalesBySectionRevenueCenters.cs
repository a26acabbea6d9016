using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>
    /// Sales by Section Revenue Center Data
    /// </summary>
    public class SalesBySectionRevenueCenter : ISerialize
    {
        /// <summary>
        /// Gets and sets the revenue center identifier
        /// </summary>
        public int RevenueCenterId { get; set; }

        /// <summary>
        /// Gets and sets the sections.
        /// </summary>
        public SalesBySectionRevenueCenterSections Sections { get; set; }

        /// <summary>
        /// Sections starts empty so a new revenue center needs no null check.
        /// </summary>
        public SalesBySectionRevenueCenter()
        {
            Sections = new SalesBySectionRevenueCenterSections();
        }

        void ISerialize.Read(IReader reader)
        {
            RevenueCenterId = reader.ReadInt32();
            // Read replaces the Sections instance rather than merging into it.
            Sections = reader.ReadObject<SalesBySectionRevenueCenterSections>();
        }

        void ISerialize.Write( IWriter writer)
        {
            writer.WriteInt32( RevenueCenterId );
            writer.WriteObject(Sections);
        }
    }

    /// <summary>
    /// Sales by Section Revenue Centers
    /// </summary>
    public class SalesBySectionRevenueCenters : Dictionary<int, SalesBySectionRevenueCenter>, ISerialize
    {
        /// <summary>
        /// Reads in the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void ISerialize.Read( IReader reader )
        {
            // Entries are added to the current contents. A repeated key makes Add throw partway
            // through the read.
            int itemCnt = reader.ReadInt32();
            for( int i = 0; i < itemCnt; ++i )
            {
                int itemId = reader.ReadInt32();
                var item = reader.ReadObject<SalesBySectionRevenueCenter>();
                base.Add( itemId, item );
            }
        }

        /// <summary>
        /// Writes out the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write( IWriter writer )
        {
            // Each entry is written as its key followed by the revenue center. Read expects this
            // same layout.
            writer.WriteInt32( Count );
            foreach( var kvp in this )
            {
                int itemId = kvp.Key;
                writer.WriteInt32( itemId );

                SalesBySectionRevenueCenter item = kvp.Value;
                writer.WriteObject( item );
            }
        }
    }

}
