/*
 * Saves and loads a collection of panel controls, indexed by integer key, in a binary form and an
 * XML form. The binary form is a count followed by one record per entry: the key, a one-byte type
 * code, and then the control's own data. The type code lets Read create the right derived control
 * before reading its fields, so the code tables in Read and Write must stay identical. The XML
 * form hands the work to the reader and writer helpers and picks each element's type from the
 * PanelControl name maps.
 */
namespace Pos
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Syrator.Foundation;

	/// <summary>
	/// Dictionary of all panel controls.
	/// </summary>
	[Serializable]
	[XmlSerializeKey("Id")]
	public class PanelControls : Dictionary<int, PanelControl>, ISerialize, IXmlSerialize
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PanelControls"/> class.
		/// </summary>
		public PanelControls()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PanelControls"/> class.
		/// </summary>
		/// <param name="info"><see cref="System.Runtime.Serialization.SerializationInfo"/>.</param>
		/// <param name="context"><see cref="System.Runtime.Serialization.StreamingContext"/>.</param>
		public PanelControls(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// De-serializes the object from the IReader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		void ISerialize.Read(IReader reader)
		{
			// The entry count comes first in the stream; a count of zero or less runs no
			// iterations and adds nothing.
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				// Each record must be read in the order Write produced it: key, then type code,
				// then object. Reading out of order misaligns every later record.
				int key = reader.ReadInt32();
				PanelControl prov;
				// One byte holds the type code. Codes 0 to 24 and 35 are recognised; any other
				// value, including 25 to 34, throws InvalidDerivedTypeException before anything is
				// added.
				var panelControlType = reader.ReadByte();
				if (panelControlType == 0) prov = reader.ReadObject<GroupDecoration>();
				else if (panelControlType == 1) prov = reader.ReadObject<KeyIngredientSummaryControl>();
				else if (panelControlType == 2) prov = reader.ReadObject<LabelControl>();
				else if (panelControlType == 3) prov = reader.ReadObject<LaneControl>();
				else if (panelControlType == 4) prov = reader.ReadObject<PartyListControl>();
				else if (panelControlType == 5) prov = reader.ReadObject<PanelButton>();
				else if (panelControlType == 6) prov = reader.ReadObject<PanelClock>();
				else if (panelControlType == 7) prov = reader.ReadObject<PanelMenuCategoryNavigator>();
				else if (panelControlType == 8) prov = reader.ReadObject<PanelImage>();
				else if (panelControlType == 9) prov = reader.ReadObject<PanelItemGroupNavigator>();
				else if (panelControlType == 10) prov = reader.ReadObject<PanelMenuItemNavigator>();
				else if (panelControlType == 11) prov = reader.ReadObject<PanelModGroup>();
				else if (panelControlType == 12) prov = reader.ReadObject<PanelKioskMenuCategoryNavigator>();
				else if (panelControlType == 13) prov = reader.ReadObject<PanelModItemNavigator>();
				else if (panelControlType == 14) prov = reader.ReadObject<PanelKioskMenuItemNavigator>();
				else if (panelControlType == 15) prov = reader.ReadObject<PanelNumPad>();
				else if (panelControlType == 16) prov = reader.ReadObject<PanelModOrder>();
				else if (panelControlType == 17) prov = reader.ReadObject<PanelOrder>();
				else if (panelControlType == 18) prov = reader.ReadObject<PivotSeatControl>();
				else if (panelControlType == 19) prov = reader.ReadObject<TenderControl>();
				else if (panelControlType == 20) prov = reader.ReadObject<TippablePayments>();
				else if (panelControlType == 21) prov = reader.ReadObject<PanelSeparator>();
				else if (panelControlType == 22) prov = reader.ReadObject<PanelTable>();
				else if (panelControlType == 23) prov = reader.ReadObject<PanelWaitList>();
				else if (panelControlType == 24) prov = reader.ReadObject<LanePreview>();
				else if (panelControlType == 35) prov = reader.ReadObject<RefundablePayments>();
				else throw new InvalidDerivedTypeException();
				// Read does not clear the dictionary first, and Add throws on a key that is
				// already present. Loading into a non-empty instance with overlapping keys
				// therefore fails partway, leaving the earlier entries added.
				this.Add(key, prov);
			}
		}

		/// <summary>
		/// Serializes the object into the IWriter.
		/// </summary>
		/// <param name="writer">The writer.</param>
		void ISerialize.Write(IWriter writer)
		{
			// The count is written before the entries, so Read knows how many records follow.
			writer.WriteInt32(this.Count);
			foreach (var pair in this)
			{
				int key = pair.Key;
				// The dictionary key is written as stored, so it may differ from the control's Id.
				writer.WriteInt32(key);
				PanelControl value = pair.Value;
				// The is-checks run top to bottom and the first match wins. An instance of a class
				// derived from a type earlier in this chain gets that earlier type's code and is
				// read back as the base type. A new derived type needs its own code here and in
				// Read, placed before any base class it inherits from.
				if (value is GroupDecoration) writer.WriteByte(0);
				else if (value is KeyIngredientSummaryControl) writer.WriteByte(1);
				else if (value is LabelControl) writer.WriteByte(2);
				else if (value is LaneControl) writer.WriteByte(3);
				else if (value is PartyListControl) writer.WriteByte(4);
				else if (value is PanelButton) writer.WriteByte(5);
				else if (value is PanelClock) writer.WriteByte(6);
				else if (value is PanelMenuCategoryNavigator) writer.WriteByte(7);
				else if (value is PanelImage) writer.WriteByte(8);
				else if (value is PanelItemGroupNavigator) writer.WriteByte(9);
				else if (value is PanelMenuItemNavigator) writer.WriteByte(10);
				else if (value is PanelModGroup) writer.WriteByte(11);
				else if (value is PanelKioskMenuCategoryNavigator) writer.WriteByte(12);
				else if (value is PanelModItemNavigator) writer.WriteByte(13);
				else if (value is PanelKioskMenuItemNavigator) writer.WriteByte(14);
				else if (value is PanelNumPad) writer.WriteByte(15);
				else if (value is PanelModOrder) writer.WriteByte(16);
				else if (value is PanelOrder) writer.WriteByte(17);
				else if (value is PivotSeatControl) writer.WriteByte(18);
				else if (value is TenderControl) writer.WriteByte(19);
				else if (value is TippablePayments) writer.WriteByte(20);
				else if (value is PanelSeparator) writer.WriteByte(21);
				else if (value is PanelTable) writer.WriteByte(22);
				else if (value is PanelWaitList) writer.WriteByte(23);
				else if (value is LanePreview) writer.WriteByte(24);
				else if (value is RefundablePayments) writer.WriteByte(35);
				else throw new InvalidDerivedTypeException();
				// The object is written only after its type code, which is what Read needs to pick
				// the type to create.
				writer.WriteObject(value);
			}
		}

		/// <summary>
		/// De-serializes the XML using the specified IXmlReader.
		/// </summary>
		/// <param name="reader">The XML reader.</param>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			// On the XML path, each entry's key is taken from its control's Id rather than from a
			// stored key. The element name is mapped to a concrete type through
			// PanelControl.XmlNameTypeMap, and items are added into this instance.
			reader.ReadObjectTypedDictionaryItems<int, PanelControl>("PanelControl", k => k.Id, PanelControl.XmlNameTypeMap, this);
		}

		/// <summary>
		/// Serializes the object using the specified IXmlWriter.
		/// </summary>
		/// <param name="writer">The XML writer.</param>
		void IXmlSerialize.Write(IXmlWriter writer)
		{
			// Element names come from PanelControl.XmlTypeNameMap, which must stay in agreement
			// with the XmlNameTypeMap used by the XML Read.
			writer.WriteObjectTypedDictionaryItems("PanelControl", PanelControl.XmlTypeNameMap, this);
		}
	}
}
