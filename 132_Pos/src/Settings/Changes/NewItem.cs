using System;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Settings.Changes
{
	/// <summary>
	/// Represents an item in a changeset that created some Pos model entities associated with the starting Pos model entity.
	/// </summary>
	[Serializable]
	public class NewItem : ParentItem
	{
		/// <summary>
		/// The type of item to be created.
		/// </summary>
		public string NewItemType => _type;

		[SerializeNull]
		[XmlSerializeName("cs-type")]
		private string _type;

		/// <summary>
		/// Passing null properties leaves Properties null until Read replaces it; the setter would
		/// reject null.
		/// </summary>
		public NewItem() : this(null, null)
		{
		}

		public NewItem(Properties properties) : this(null, properties)
		{
		}

		public NewItem(string type) : this(type, new Properties())
		{
		}

		public NewItem(string type, Properties properties) : base(ItemType.New, properties)
		{
			_type = type;
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			// Binary layout is properties, children, then the type; this must come after
			// base.Read.
			_type = reader.ReadStringNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteStringNull(_type);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			// Attributes starting with "cs-" are skipped by PropertiedItem, which keeps this type
			// out of the property list.
			_type = reader.ReadString("cs-type", _type);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteString("cs-type", _type);
		}
	}
}
