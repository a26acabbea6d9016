/*
 * Gives an item a list of name/value properties and serializes them. The binary form writes a
 * count followed by each Property. The XML form takes every property name the XML reader reports,
 * except names beginning with "cs-", which are kept for fields such as NewItem's type.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Settings.Changes
{
	/// <summary>
	/// Represents an item with <see cref="Properties"/>.
	/// </summary>
	[Serializable]
	[XmlSerializeIgnore]
	public class PropertiedItem : Item
	{
		/// <summary>
		/// Properties holding setting values.
		/// </summary>
		public Properties Properties
		{
			get { return _properties; }
			set
			{
				// Null is rejected so serialization can enumerate the list without a check.
				if (value == null)
				{
					throw new InvalidOperationException();
				}

				_properties = value;
			}
		}

		private Properties _properties;

		internal PropertiedItem(ItemType itemType, Properties properties) : base(itemType)
		{
			_properties = properties;
		}

		protected PropertiedItem(ItemType itemType) : base(itemType)
		{
			_properties = new Properties();
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			var count = reader.ReadInt32();

			// A fresh list sized to the count replaces any properties set before reading.
			_properties = new Properties(count);

			for (int i = 0; i < count; i++)
			{
				var property = reader.ReadObject<Property>();

				_properties.Add(property);
			}
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteInt32(_properties.Count);

			foreach (var property in _properties)
			{
				writer.WriteObject(property);
			}
		}

		protected override void Read(IXmlReader reader)
		{
			// Names starting with cs- are skipped, so NewItem's cs-type is not also read as a
			// setting.
			var names = reader.GetPropertyNames().Where(i => !i.StartsWith("cs-")).ToList();

			_properties = new Properties(names.Count);

			foreach (var name in names)
			{
				var value = reader.ReadString(name, null);

				var property = new Property(name, value);

				_properties.Add(property);
			}
		}

		protected override void Write(IXmlWriter writer)
		{
			foreach (var property in _properties)
			{
				writer.WriteString(property.Name, property.Value);
			}
		}
	}
}
