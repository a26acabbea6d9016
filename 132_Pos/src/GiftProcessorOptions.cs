/*
 * Serves as the base of every gift processor options type. It carries no data of its own and
 * routes both serialization interfaces to protected virtual Read and Write overloads, which
 * subclasses override to add their fields. The attributes and the two static maps register the
 * same eleven concrete types, and the maps give GiftCardOptions the names for its typed XML
 * options element. Adding a subclass means updating the attributes, both maps and the byte tags in
 * GiftCardOptions together.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using Syrator.Foundation;

#endregion

namespace Pos
{
	[Serializable]
	[SerializeDerived(typeof(DrameMexGiftOptions))]
	[SerializeDerived(typeof(GivexGiftOptions))]
	[SerializeDerived(typeof(HeartlandGiftOptions))]
	[SerializeDerived(typeof(MercuryGiftOptions))]
	[SerializeDerived(typeof(PaytronixGiftOptions))]
	[SerializeDerived(typeof(SvsGiftOptions))]
	[SerializeDerived(typeof(TccGiftOptions))]
	[SerializeDerived(typeof(VantivGiftOptions))]
	[SerializeDerived(typeof(WorldPayGiftOptions))]
	[SerializeDerived(typeof(ValutecGiftOptions))]
	[SerializeDerived(typeof(GiftProcessorOptions))]
	[XmlSerializeDerived(typeof(DrameMexGiftOptions), "DrameMexGiftOptions")]
	[XmlSerializeDerived(typeof(GivexGiftOptions), "GivexGiftOptions")]
	[XmlSerializeDerived(typeof(HeartlandGiftOptions), "HeartlandGiftOptions")]
	[XmlSerializeDerived(typeof(MercuryGiftOptions), "MercuryGiftOptions")]
	[XmlSerializeDerived(typeof(PaytronixGiftOptions), "PaytronixGiftOptions")]
	[XmlSerializeDerived(typeof(SvsGiftOptions), "SvsGiftOptions")]
	[XmlSerializeDerived(typeof(TccGiftOptions), "TccGiftOptions")]
	[XmlSerializeDerived(typeof(VantivGiftOptions), "VantivGiftOptions")]
	[XmlSerializeDerived(typeof(WorldPayGiftOptions), "WorldPayGiftOptions")]
	[XmlSerializeDerived(typeof(ValutecGiftOptions), "ValutecGiftOptions")]
	[XmlSerializeDerived(typeof(GiftProcessorOptions), "GiftProcessorOptions")]
	public class GiftProcessorOptions : ISerialize, IXmlSerialize
	{
		#region ISerialize Members (Public)

		/// <summary>
		/// The explicit interface members forward to the virtual overloads, so a subclass only
		/// needs to override the protected method.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			Read(reader);
		}
		#endregion
		#region ISerialize Members (Public)

		void ISerialize.Write(IWriter writer)
		{
			Write(writer);
		}

		/// <summary>
		/// Empty in the base, so a plain GiftProcessorOptions reads and writes nothing itself.
		/// </summary>
		protected virtual void Read(IReader reader) { }
		#region IXmlSerialize Members (Public)

		void IXmlSerialize.Read(IXmlReader reader)
		{
			Read(reader);
		}
		#endregion
		#region IXmlSerialize Members (Public)

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			Write(writer);
		}
		#endregion

		protected virtual void Write(IWriter writer) { }

		#endregion

		#region Constructors (Public)

		/// <summary>
		/// Returns the shared static dictionary itself, not a copy, so a change made by any caller
		/// affects every later lookup.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Dictionary<string, Type> XmlNameTypeMap
		{
			get { return _xmlNameTypeMap; }
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Dictionary<Type, string> XmlTypeNameMap
		{
			get { return _xmlTypeNameMap; }
		}

		public GiftProcessorOptions() { }

		#endregion
		#region Private Methods
		#region IXmlSerialize Members (Public)

		protected virtual void Read(IXmlReader reader) { }
		#endregion
		#region IXmlSerialize Members (Public)

		protected virtual void Write(IXmlWriter writer) { }

		#endregion

		#endregion
		#region Protected Methods |

		#endregion

		#region Private Methods |

		/// <summary>
		/// Name-to-type map used when reading XML; it must hold exactly the reverse entries of
		/// _xmlTypeNameMap. A repeated key would make this initializer throw when the class is
		/// first used.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		static readonly Dictionary<string, Type> _xmlNameTypeMap = new Dictionary<string, Type>
		{
			{ "DrameMexGiftOptions", typeof(DrameMexGiftOptions) },
			{ "GivexGiftOptions", typeof(GivexGiftOptions) },
			{ "HeartlandGiftOptions", typeof(HeartlandGiftOptions) },
			{ "MercuryGiftOptions", typeof(MercuryGiftOptions) },
			{ "PaytronixGiftOptions", typeof(PaytronixGiftOptions) },
			{ "SvsGiftOptions", typeof(SvsGiftOptions) },
			{ "TccGiftOptions", typeof(TccGiftOptions) },
			{ "VantivGiftOptions", typeof(VantivGiftOptions) },
			{ "WorldPayGiftOptions", typeof(WorldPayGiftOptions) },
			{ "ValutecGiftOptions", typeof(ValutecGiftOptions) },
			{ "GiftProcessorOptions", typeof(GiftProcessorOptions) },
		};
		/// <summary>
		/// Type-to-name map used when writing XML to pick each options object's type name, with the
		/// same entries as _xmlNameTypeMap reversed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		static readonly Dictionary<Type, string> _xmlTypeNameMap = new Dictionary<Type, string>
		{
			{ typeof(DrameMexGiftOptions), "DrameMexGiftOptions" },
			{ typeof(GivexGiftOptions), "GivexGiftOptions" },
			{ typeof(HeartlandGiftOptions), "HeartlandGiftOptions" },
			{ typeof(MercuryGiftOptions), "MercuryGiftOptions" },
			{ typeof(PaytronixGiftOptions), "PaytronixGiftOptions" },
			{ typeof(SvsGiftOptions), "SvsGiftOptions" },
			{ typeof(TccGiftOptions), "TccGiftOptions" },
			{ typeof(VantivGiftOptions), "VantivGiftOptions" },
			{ typeof(WorldPayGiftOptions), "WorldPayGiftOptions" },
			{ typeof(ValutecGiftOptions), "ValutecGiftOptions" },
			{ typeof(GiftProcessorOptions), "GiftProcessorOptions" },
		};

		#endregion
	}
}
