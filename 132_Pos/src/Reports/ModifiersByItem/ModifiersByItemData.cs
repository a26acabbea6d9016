/*
 * Holds the modifiers by item report as a tree. Items are keyed by int, and each item has a name,
 * a modified count, sold quantities and modifiers keyed by int. Each modifier has a name, a price
 * and its own sold quantities. Every level writes its scalar fields, then count-prefixed
 * collections, nesting each child through WriteObject. It reads them back in the same order
 * through ReadObject. The parameterless constructors start the collections empty so Write has
 * counts to take.
 */
using Syrator.Foundation;
using Pos.MathEntities;
using System.Collections.Generic;
namespace Pos.Reports.ModifiersByItem
{
    public class ModifiersByItemData : ReportData
    {
        /// <summary>
        /// The items.
        /// </summary>
        public Dictionary<int, ItemDetail> Items { get; set; }

        /// <summary>
        /// ModifiersByItemData
        /// </summary>
        public ModifiersByItemData()
            : base()
        {
            Items = new Dictionary<int, ItemDetail>();
        }

        /// <summary>
        /// ModifiersByItemData
        /// </summary>
        /// <param name="items"></param>
        public ModifiersByItemData(Dictionary<int, ItemDetail> items)
            : base()
        {
            // Keeps the caller's dictionary itself, not a copy, so later changes made by the
            // caller appear in this report.
            this.Items = items;
        }

        #region Read/Write Methods

        /// <summary>
		/// Deserialize the object.
		/// </summary>
		/// <param name="reader"></param>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			int itemDetailsCount = reader.ReadInt32();
			// The count written by Write sizes the new dictionary. The previous Items is
			// discarded, not merged.
			this.Items = new Dictionary<int, ItemDetail>(itemDetailsCount);
			for (int i = 0; i < itemDetailsCount; i++)
			{
				int key = reader.ReadInt32();
				ItemDetail itemDetail = reader.ReadObject<ItemDetail>();

				// Add throws on a duplicate key, which a stream written from a dictionary does not
				// contain.
				this.Items.Add(key, itemDetail);
			}
		}

		/// <summary>
		/// Serialize the object.
		/// </summary>
		/// <param name="writer"></param>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(this.Items.Count);
			foreach (KeyValuePair<int, ItemDetail> kvp in this.Items)
			{
				int key = kvp.Key;
				writer.WriteInt32(key);

				ItemDetail itemDetail = kvp.Value;
				writer.WriteObject(itemDetail);
			}
		}

		#endregion
	}

    /// <summary>
    /// Per-item record nested under ModifiersByItemData.Items. Its serialized order is name,
    /// CountModified, sold quantities, then key and modifier pairs.
    /// </summary>
    public class ItemDetail : ISerialize
    {
        public string ItemName { get; set; }

        public int CountModified { get; set; }

        public List<Fraction> QuantitiesSold { get; set; }
        public Dictionary<int, ModifierDetail> Modifiers { get; set; }

        public ItemDetail()
        {
            Modifiers = new Dictionary<int, ModifierDetail>();
            QuantitiesSold = new List<Fraction>();
        }

        /// <summary>
        /// Only Modifiers is set, and by reference. This constructor does not assign
        /// QuantitiesSold.
        /// </summary>
        public ItemDetail(Dictionary<int, ModifierDetail> modifiers)
        {
            Modifiers = modifiers;
        }

        #region Read/Write Methods

        void ISerialize.Read(IReader reader)
        {
            ItemName = reader.ReadString();

            CountModified = reader.ReadInt32();

            int quantitiesSoldCount = reader.ReadInt32();
            QuantitiesSold = new List<Fraction>(quantitiesSoldCount);
            for (int i = 0; i < quantitiesSoldCount; i++)
            {
                Fraction quantitySold = reader.ReadObject<Fraction>();
                QuantitiesSold.Add(quantitySold);
            }

            // Modifiers follow the quantities, matching the order Write uses. Changing the order
            // on one side alone would misread the stream.
            int modifiersCount = reader.ReadInt32();
            Modifiers = new Dictionary<int, ModifierDetail>(modifiersCount);
            for (int i = 0; i < modifiersCount; i++)
            {
                int key = reader.ReadInt32();
                ModifierDetail modifier = reader.ReadObject<ModifierDetail>();

                Modifiers.Add(key, modifier);
            }
        }

        /// <summary>
        /// Mirrors Read field for field. Each count is written just before the elements it covers,
        /// so Read knows how many to consume.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(ItemName);

            writer.WriteInt32(CountModified);

            writer.WriteInt32(QuantitiesSold.Count);
            foreach (Fraction quanitySold in QuantitiesSold)
            {
                writer.WriteObject(quanitySold);
            }

            writer.WriteInt32(Modifiers.Count);
            foreach (KeyValuePair<int, ModifierDetail> kvp in Modifiers)
            {
                var key = kvp.Key;
                writer.WriteInt32(key);
                var modifier = kvp.Value;
                writer.WriteObject(modifier);
            }
        }

        #endregion
    }

    /// <summary>
    /// Leaf record of the tree, written as name, price, then a count-prefixed list of sold
    /// quantities.
    /// </summary>
    public class ModifierDetail : ISerialize
    {
        public string ModifierName { get; set; }
        public decimal Price { get; set; }

        public List<Fraction> QuantitiesSold { get; set; }

        public ModifierDetail()
        {
            QuantitiesSold = new List<Fraction>();
        }

        #region Read/Write Methods

        /// <summary>
        /// Read replaces QuantitiesSold with a new list sized from the stored count, after reading
        /// the name and price in Write's order.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            ModifierName = reader.ReadString();

            Price = reader.ReadDecimal();

            int quantitiesSoldCount = reader.ReadInt32();
            QuantitiesSold = new List<Fraction>(quantitiesSoldCount);
            for (int i = 0; i < quantitiesSoldCount; i++)
            {
                Fraction quantitySold = reader.ReadObject<Fraction>();
                QuantitiesSold.Add(quantitySold);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(ModifierName);

            writer.WriteDecimal(Price);

            writer.WriteInt32(QuantitiesSold.Count);
            foreach (Fraction quanitySold in QuantitiesSold)
            {
                writer.WriteObject(quanitySold);
            }
        }

        #endregion
    }
}
