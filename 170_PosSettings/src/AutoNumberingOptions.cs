/*
 * Keeps the order-numbering settings: whether numbering is on, the method, a text prefix, an
 * optional item group id, per-item-group entries, and four flags for the places the number
 * appears. Every setter goes through SetProperty of the base class, and Read and Write carry the
 * same fields by position after the base fields. The list of ItemGroupAutoNumbering entries is
 * written as an object list, so each entry serializes itself inside this object's stream.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// How orders are numbered, and where the number shows.
	/// </summary>
	[DataContract]
	public class AutoNumberingOptions : OwnedSettingsObject
	{
		private string _autoNumberPrefix;
		private List<ItemGroupAutoNumbering> _itemGroupAutoNumberings = new List<ItemGroupAutoNumbering>();
		/// <summary>
		/// Nullable, so having no item group id is a valid state, and it goes through the Null
		/// variants of the reader and writer.
		/// </summary>
		private int? _itemGroupId;
		private NumberingMethod _numberingMethod;
		private bool _showOnChits;
		private bool _showOnKitchen;
		private bool _showOnOrderList;
		private bool _showOnReceipts;
		private bool _useAutoNumbering;

		[DataMember]
		public string AutoNumberPrefix
		{
			get { return _autoNumberPrefix; }
			set { SetProperty(ref _autoNumberPrefix, value); }
		}

		[DataMember]
		public List<ItemGroupAutoNumbering> ItemGroupAutoNumberings
		{
			get { return _itemGroupAutoNumberings; }
			set { SetProperty(ref _itemGroupAutoNumberings, value); }
		}

		[DataMember]
		public int? ItemGroupId
		{
			get { return _itemGroupId; }
			set { SetProperty(ref _itemGroupId, value); }
		}

		[DataMember]
		public NumberingMethod NumberingMethod
		{
			get { return _numberingMethod; }
			set { SetProperty(ref _numberingMethod, value); }
		}

		[DataMember]
		public bool ShowOnChits
		{
			get { return _showOnChits; }
			set { SetProperty(ref _showOnChits, value); }
		}

		[DataMember]
		public bool ShowOnKitchen
		{
			get { return _showOnKitchen; }
			set { SetProperty(ref _showOnKitchen, value); }
		}

		[DataMember]
		public bool ShowOnOrderList
		{
			get { return _showOnOrderList; }
			set { SetProperty(ref _showOnOrderList, value); }
		}

		[DataMember]
		public bool ShowOnReceipts
		{
			get { return _showOnReceipts; }
			set { SetProperty(ref _showOnReceipts, value); }
		}

		[DataMember]
		public bool UseAutoNumbering
		{
			get { return _useAutoNumbering; }
			set { SetProperty(ref _useAutoNumbering, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// The prefix may be null, which is why the Null string variant is used on both sides.
			_autoNumberPrefix = reader.ReadStringNull();
			// Replaces the initial empty list with the list built by the reader.
			_itemGroupAutoNumberings = reader.ReadObjectList<ItemGroupAutoNumbering>();
			_itemGroupId = reader.ReadInt32Null();
			// The numbering method travels as a single byte, so its enum values must stay within 0
			// to 255 for the round trip to hold.
			_numberingMethod = (NumberingMethod)reader.ReadByte();
			_showOnChits = reader.ReadBoolean();
			_showOnKitchen = reader.ReadBoolean();
			_showOnOrderList = reader.ReadBoolean();
			_showOnReceipts = reader.ReadBoolean();
			_useAutoNumbering = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteStringNull(_autoNumberPrefix);
			writer.WriteObjectList(_itemGroupAutoNumberings);
			writer.WriteInt32Null(_itemGroupId);
			writer.WriteByte((byte)_numberingMethod);
			writer.WriteBoolean(_showOnChits);
			writer.WriteBoolean(_showOnKitchen);
			writer.WriteBoolean(_showOnOrderList);
			writer.WriteBoolean(_showOnReceipts);
			writer.WriteBoolean(_useAutoNumbering);
		}
	}
}
