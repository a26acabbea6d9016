/*
 * Adds a never-null list of child items to a propertied item, serializing the item's properties
 * first and its children after them in both the binary and XML forms, so nested items form a tree.
 */
using System;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Settings.Changes
{
	/// <summary>
	/// Represents a parent item in a changeset.
	/// </summary>
	[Serializable]
	[SerializeIgnore]
	[XmlSerializeIgnore]
	public abstract class ParentItem : PropertiedItem
	{
		/// <summary>
		/// Child items.
		/// </summary>
		public Items Children
		{
			get { return _children; }
			set
			{
				// Null is rejected so Read, Write and callers can use the list without checks.
				if (value == null)
				{
					throw new InvalidOperationException();
				}

				_children = value;
			}
		}

		private Items _children = new Items();

		internal ParentItem(ItemType itemType, Properties properties) : base(itemType, properties)
		{
		}

		protected ParentItem(ItemType itemType) :
			base(itemType, new Properties())
		{
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			_children.ReadItems(reader);
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			_children.WriteItems(writer);
		}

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
