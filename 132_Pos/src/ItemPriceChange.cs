/*
 * Records a price change for one item: a new Price, the OriginalPrice, a display Name, and
 * per-component changes in ComponentPriceChanges. Both prices are rounded to two decimal places on
 * set and on get, so every stored or serialized value has at most two decimals. The binary and XML
 * paths write the nested list first, then Id, Name, ItemId and the two prices, and each Read
 * follows the order of its Write.
 */
namespace Pos
{
	[System.Serializable]
	public class ItemPriceChange : Syrator.Foundation.ISerialize, Syrator.Settings.Common.IUniqueKeyInt32, Syrator.Foundation.IXmlSerialize
	{
		public ComponentPriceChanges ComponentPriceChanges
		{
			get; set;
		}

		public int Id
		{
			get; set;
		}

		public string Name
		{
			get; set;
		}

		public int ItemId
		{
			get; set;
		}

		private decimal? _price;
		public decimal? Price
		{
			// Math.Round with two digits rounds midpoints to even, so setting 2.345 stores 2.34
			// and setting 2.355 stores 2.36. A null value passes through unchanged.
			get { return _price.HasValue ? System.Math.Round(_price.Value, 2) : _price; }
			set { _price = value.HasValue ? System.Math.Round(value.Value, 2) : value; }
		}

		private decimal? _originalPrice;
		public decimal? OriginalPrice
		{
			// Rounded the same way as Price, so the two prices always compare at equal precision.
			get { return _originalPrice.HasValue ? System.Math.Round(_originalPrice.Value, 2) : _originalPrice; }
			set { _originalPrice = value.HasValue ? System.Math.Round(value.Value, 2) : value; }
		}

		public ItemPriceChange()
		{
			this.ComponentPriceChanges = new ComponentPriceChanges();
		}

		void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
		{
			this.ComponentPriceChanges = reader.ReadObject<ComponentPriceChanges>();
			this.Id = reader.ReadInt32();
			this.Name = reader.ReadString();
			this.ItemId = reader.ReadInt32();
			this.Price = reader.ReadDecimalNull();
			this.OriginalPrice = reader.ReadDecimalNull();
		}

		void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
		{
			writer.WriteObject(this.ComponentPriceChanges);
			writer.WriteInt32(this.Id);
			// A null Name is written as an empty string, so after a round trip Name reads back as
			// "" rather than null.
			writer.WriteString(this.Name ?? "");
			writer.WriteInt32(this.ItemId);
			writer.WriteDecimalNull(this.Price);
			writer.WriteDecimalNull(this.OriginalPrice);
		}

		void Syrator.Foundation.IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
		{
			this.ComponentPriceChanges = reader.ReadObject<ComponentPriceChanges>("ComponentPriceChanges", this.ComponentPriceChanges);
			this.Id = reader.ReadInt32("Id", this.Id);
			this.Name = reader.ReadString("Name", this.Name);
			this.ItemId = reader.ReadInt32("ItemId", this.ItemId);
			// Assigning through the property rounds the value that was read.
			this.Price = reader.ReadDecimalNull("Price", this.Price);
			this.OriginalPrice = reader.ReadDecimalNull("OriginalPrice", this.OriginalPrice);
		}

		void Syrator.Foundation.IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
		{
			writer.WriteObject<ComponentPriceChanges>("ComponentPriceChanges", this.ComponentPriceChanges);
			writer.WriteInt32("Id", this.Id);
			writer.WriteString("Name", this.Name ?? "");
			writer.WriteInt32("ItemId", this.ItemId);
			writer.WriteDecimalNull("Price", this.Price);
			writer.WriteDecimalNull("OriginalPrice", this.OriginalPrice);
		}
	}
}
