using System;
using System.Diagnostics;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Settings.Changes
{
	/// <summary>
	/// Represents an item in a changeset that indicates the end of a Pos model entity.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("TargetItem:{Name}")]
	[SerializeIgnore]
	[XmlSerializeIgnore]
	public class TargetItem : Item
	{
		/// <summary>
		/// Child items.
		/// </summary>
		public Items Children
		{
			get { return _children; }
			set
			{
				if (value == null)
				{
					throw new InvalidOperationException();
				}

				_children = value;
			}
		}

		/// <summary>
		/// Name of the item.
		/// </summary>
		public string Name
		{
			// Plain property with no null check, unlike Children.
			get; set;
		}

		public TargetItem() : this(null)
		{
		}

		private Items _children = new Items();

		public TargetItem(string name) : base(ItemType.Target)
		{
			Name = name;
		}

		/// <summary>
		/// Binary layout: name, then children; Item adds no fields of its own.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			this.Name = reader.ReadString();

			_children.ReadItems(reader);
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteString(this.Name);

			_children.WriteItems(writer);
		}

		/// <summary>
		/// The name is not read here; Items.ReadItems assigns it from the element name.
		/// </summary>
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			_children.ReadItems(reader);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			_children.WriteItems(writer);
		}
	}
}
