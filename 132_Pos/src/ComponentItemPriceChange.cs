/*
 * Records an optional price override for one item, keyed by Id, and saves it in both binary and
 * XML form. Price is nullable, so both forms use the Null read and write variants, which keeps "no
 * price" apart from a price of zero.
 */
using System;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    [Serializable]
    public class ComponentItemPriceChange : ISerialize, IUniqueKeyInt32, IXmlSerialize
	{
        #region Properties

        public int Id { get; set; }
        public int ItemId { get; set; }
        public decimal? Price { get; set; }

        #endregion

		#region ISerialize Members

		/// <summary>
		/// The read order must match Write exactly: Id, ItemId, then the nullable Price.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			Id = reader.ReadInt32();
			ItemId = reader.ReadInt32();
			Price = reader.ReadDecimalNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Id);
			writer.WriteInt32(ItemId);
			writer.WriteDecimalNull(Price);
		}

		#endregion

		#region IXmlSerialize Members

		void IXmlSerialize.Read(IXmlReader reader)
		{
			Id = reader.ReadInt32("Id", Id);
			ItemId = reader.ReadInt32("ItemId", ItemId);
			Price = reader.ReadDecimalNull("Price", Price);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteInt32("Id", Id);
			writer.WriteInt32("ItemId", ItemId);
			writer.WriteDecimalNull("Price", Price);
		}

        #endregion
    }
}
