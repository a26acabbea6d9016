/*
 * Defines a price level record and a dictionary of them keyed by integer id. PriceLevel adds only
 * a decimal Price after the fields of SettingsObjectBase. PriceLevels stores each key beside its
 * value in binary form, but in XML it takes the key from the value's Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Syrator.Foundation;

namespace Pos
{
	#region PriceLevel
	/// <summary>
	/// Represents a price level that has been retrieved from the back office.
	/// </summary>
	[Serializable]
	public class PriceLevel : SettingsObjectBase
	{
		#region Properties
                #region Public
                public decimal Price { get; set; }
		#endregion Public
		#endregion Properties

		#region ISerialize
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			Price = reader.ReadDecimal();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteDecimal(Price);
		}
		#endregion ISerialize

		#region IXmlSerialize
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			Price = reader.ReadDecimal("Price", Price);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteDecimal("Price", Price);
		}
		#endregion IXmlSerialize
	}
	#endregion PriceLevel

	#region PriceLevelList
	/// <summary>
	/// Represents a dictionary of PriceLevel objects keyed by their id.
	/// </summary>
	[XmlSerializeKey("Id")]
	[Serializable]
	public class PriceLevels : Dictionary<int, PriceLevel>, ISerialize, IXmlSerialize
	{
		#region Construction
		public PriceLevels()
		{
		}

		/// <summary>
		/// Serialization constructor that hands runtime serialization data to Dictionary so the
		/// Serializable attribute can restore the contents.
		/// </summary>
		public PriceLevels(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion Construction

		#region ISerialize
		void ISerialize.Read(IReader reader)
		{
			// Entries are added one by one, and Dictionary.Add throws on a key already present. A
			// stream with duplicate keys fails, as does a read into a non-empty dictionary that
			// shares a key.
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int key = reader.ReadInt32();
				PriceLevel value = reader.ReadObject<PriceLevel>();

				Add(key, value);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (KeyValuePair<int, PriceLevel> keyValue in this)
			{
				int key = keyValue.Key;
				writer.WriteInt32(key);
				PriceLevel value = keyValue.Value;
				writer.WriteObject(value);
			}
		}
		#endregion ISerialize

		#region IXmlSerialize
		void IXmlSerialize.Read(IXmlReader reader)
		{
			// Each PriceLevel element's key comes from its Id, so in XML a key always equals its
			// value's Id, whereas the binary form can hold any key.
			reader.ReadObjectDictionaryItems<int, PriceLevel>("PriceLevel", k => k.Id, this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectDictionaryItems<int, PriceLevel>("PriceLevel", this);
		}
		#endregion IXmlSerialize
	}
	#endregion PriceLevelList
}
