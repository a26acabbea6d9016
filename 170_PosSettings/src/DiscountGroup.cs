/*
 * Groups discounts under a name by holding a list of DiscountGroupDiscount entries. Read and Write
 * handle the base data first, then store the list as a count followed by that many objects.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Settings
{
	[DataContractAttribute]
	public class DiscountGroup : NamedSettingsObject
	{
        #region Properties 

        [DataMemberAttribute]
        public List<DiscountGroupDiscount> Discounts { get; set; }
		#endregion

        #region Constructors 

        /// <summary>
        /// Starts with an empty list so Write can take its Count. Read replaces this instance.
        /// </summary>
        public DiscountGroup()
        {
            Discounts = new List<DiscountGroupDiscount>();
        }
        #endregion

        #region Methods 

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // For example, a count of 3 reads three entries. A negative count throws from the List
            // constructor before any entry is read.
            Int32 count = reader.ReadInt32();
            Discounts = new List<DiscountGroupDiscount>(count);
            for (Int32 i = 0; i < count; i++)
            {
                DiscountGroupDiscount item = reader.ReadObject<DiscountGroupDiscount>();
                Discounts.Add(item);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(Discounts.Count);
            foreach (DiscountGroupDiscount item in Discounts)
            {
                writer.WriteObject(item);
            }
        }
        #endregion
    }
}
