/*
 * Links an allocation to an item group by id, with a decimal Factor. In binary it is written by
 * position as Factor, Id, then ItemGroupId.
 */
namespace Pos
{
	[System.Serializable]
	public class ItemGroupAllocation : Syrator.Foundation.ISerialize, Syrator.Settings.Common.IUniqueKeyInt32, Syrator.Foundation.IXmlSerialize
	{
		/// <summary>
		/// In XML, 1 is the default: a missing Factor element reads as 1, which matches the
		/// attribute and the write default. A newly constructed instance still holds 0 until a
		/// value is set or read.
		/// </summary>
		[Syrator.Foundation.XmlSerializeDefault("1")]
        public decimal Factor
		{
			get; set;
		}

		public int Id
		{
			get; set;
		}

		public int ItemGroupId
		{
			get; set;
		}

		void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
		{
			this.Factor = reader.ReadDecimal();
			this.Id = reader.ReadInt32();
			this.ItemGroupId = reader.ReadInt32();
		}

		void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
		{
			writer.WriteDecimal(this.Factor);
			writer.WriteInt32(this.Id);
			writer.WriteInt32(this.ItemGroupId);
		}

		void Syrator.Foundation.IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
		{
			// Id and ItemGroupId fall back to their current values, but Factor falls back to the
			// fixed value 1 whatever it held before.
			this.Factor = reader.ReadDecimal("Factor", decimal.One);
			this.Id = reader.ReadInt32("Id", this.Id);
			this.ItemGroupId = reader.ReadInt32("ItemGroupId", this.ItemGroupId);
		}

		void Syrator.Foundation.IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
		{
			writer.WriteDecimal("Factor", this.Factor, decimal.One);
			writer.WriteInt32("Id", this.Id);
			writer.WriteInt32("ItemGroupId", this.ItemGroupId);
		}
	}
}
