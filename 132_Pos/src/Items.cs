using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// The Items class is a custom <see cref="Dictionary{TKey, TValue}"/> class used to represent items.
    /// </summary>
    [Serializable]
    [XmlSerializeKey("Id")]
    public class Items : Dictionary<int, Item>, ISerialize, IXmlSerialize
    {
        #region Methods

        /// <summary>
        /// Find an item by its PLU code.
        /// </summary>
        /// <param name="plu"></param>
        /// <returns></returns>
        public Item GetByPLU(string plu)
        {
            // A linear scan over all items; when several share a PLU, the first in dictionary
            // enumeration order is returned, and null when none match.
            return Values.Where(i => i.Plu == plu).FirstOrDefault();
        }

        /// <summary>
        /// Find an item by its SKU code.
        /// </summary>
        /// <param name="sku"></param>
        /// <returns></returns>
        public List<Item> GetBySKU(string sku)
        {
            // Unlike PLU lookup this returns every item carrying the SKU, as an empty list rather
            // than null when nothing matches.
            return Values.Where(i => i.Skus.FirstOrDefault(itemSku => itemSku.Sku == sku) != null).ToList();
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The default constructor.
        /// </summary>
        public Items() :
            base()
        {
        }

        /// <summary>
        /// The serialization constructor.
        /// </summary>
		public Items(SerializationInfo info, StreamingContext context) :
			base(info, context)
		{
		}

        #endregion

        #region ISerialize Methods

        /// <inheritdoc />
		void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				// Each entry is stored as its key followed by the item, matching Write; Add throws
				// if a key repeats or the dictionary already holds it.
				int key = reader.ReadInt32();
                Item value = reader.ReadObject<Item>();
				Add(key, value);
			}
		}

		/// <inheritdoc />
		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (var pair in this)
			{
				int key = pair.Key;
				writer.WriteInt32(key);
                Item value = pair.Value;
				writer.WriteObject(value);
			}
		}
        #endregion

        #region IXmlSerialize Methods

        /// <inheritdoc />
        void IXmlSerialize.Read(IXmlReader reader)
		{
			// On XML the key is taken from each item's Id rather than stored separately, so keys
			// and ids must agree for both forms to round-trip alike.
			reader.ReadObjectDictionaryItems<int, Item>("Item", k => k.Id, this);
		}

		/// <inheritdoc />
		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectDictionaryItems("Item", this);
		}

		#endregion
    }
}
