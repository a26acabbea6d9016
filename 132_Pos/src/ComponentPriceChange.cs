/*
 * Carries a price change for one component, with an optional price and a nested list of item-level
 * changes, and serializes all of it in binary and XML. The constructor creates an empty nested
 * list so callers can add to it at once, and both read paths replace that list with what was read.
 */
namespace Pos
{
	[System.Serializable]
	public class ComponentPriceChange : Syrator.Foundation.ISerialize, Syrator.Settings.Common.IUniqueKeyInt32, Syrator.Foundation.IXmlSerialize
	{
		public ComponentItemPriceChanges ComponentItemPriceChanges
		{
			get; set;
		}

		public int ComponentId
		{
			get; set;
		}

		public int Id
		{
			get; set;
		}

		public decimal? Price
		{
			get; set;
		}

		public ComponentPriceChange()
		{
			this.ComponentItemPriceChanges = new ComponentItemPriceChanges();
		}

		void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
		{
			// Binary fields are positional: Write emits ComponentId, the nested list, Id and then
			// Price, and this method must read them in that same order.
			this.ComponentId = reader.ReadInt32();
			this.ComponentItemPriceChanges = reader.ReadObject<ComponentItemPriceChanges>();
			this.Id = reader.ReadInt32();
			// A null Price goes through the nullable decimal read and write, so it comes back as
			// null.
			this.Price = reader.ReadDecimalNull();
		}

		void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
		{
			writer.WriteInt32(this.ComponentId);
			writer.WriteObject(this.ComponentItemPriceChanges);
			writer.WriteInt32(this.Id);
			writer.WriteDecimalNull(this.Price);
		}

		void Syrator.Foundation.IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
		{
			// Each XML read passes the current value as its fallback, so a missing element leaves
			// that property as it was.
			this.ComponentId = reader.ReadInt32("ComponentId", this.ComponentId);
			this.ComponentItemPriceChanges = reader.ReadObject<ComponentItemPriceChanges>("ComponentItemPriceChanges", this.ComponentItemPriceChanges);
			this.Id = reader.ReadInt32("Id", this.Id);
			this.Price = reader.ReadDecimalNull("Price", this.Price);
		}

		void Syrator.Foundation.IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
		{
			writer.WriteInt32("ComponentId", this.ComponentId);
			writer.WriteObject<ComponentItemPriceChanges>("ComponentItemPriceChanges", this.ComponentItemPriceChanges);
			writer.WriteInt32("Id", this.Id);
			writer.WriteDecimalNull("Price", this.Price);
		}
	}
}
