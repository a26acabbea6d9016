/*
 * Links an item to a modifier group and says how that modifier behaves on the item: whether it is
 * added automatically, whether it is included, whether it is plain, its position, and whether it
 * prints in the kitchen. Read and Write append these seven values after the keyed base object's
 * data, in field order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A modifier an item includes or adds by itself.
	/// </summary>
	[DataContract]
	public class ItemIncludedModifier : KeyedSettingsObject
	{
		private bool _automaticallyAdd;
		private bool _isIncluded;
		private int _itemId;
		private int _modifierGroupId;
		private bool _plain;
		/// <summary>
		/// A 16-bit signed value written with WriteInt16, so the position ranges from -32768 to
		/// 32767.
		/// </summary>
		private short _position;
		private bool _printInKitchen;

		[DataMember]
		public bool AutomaticallyAdd
		{
			get { return _automaticallyAdd; }
			set { SetProperty(ref _automaticallyAdd, value); }
		}

		[DataMember]
		public bool IsIncluded
		{
			get { return _isIncluded; }
			set { SetProperty(ref _isIncluded, value); }
		}

		[DataMember]
		public int ItemId
		{
			get { return _itemId; }
			set { SetProperty(ref _itemId, value); }
		}

		[DataMember]
		public int ModifierGroupId
		{
			get { return _modifierGroupId; }
			set { SetProperty(ref _modifierGroupId, value); }
		}

		[DataMember]
		public bool Plain
		{
			get { return _plain; }
			set { SetProperty(ref _plain, value); }
		}

		[DataMember]
		public short Position
		{
			get { return _position; }
			set { SetProperty(ref _position, value); }
		}

		[DataMember]
		public bool PrintInKitchen
		{
			get { return _printInKitchen; }
			set { SetProperty(ref _printInKitchen, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// The stream holds two booleans, two ints, a boolean, a short and a boolean. _itemId
			// and _modifierGroupId are both ints, and the flags share a type, so a swap in only
			// one of Read and Write would load values into the wrong fields without any error.
			_automaticallyAdd = reader.ReadBoolean();
			_isIncluded = reader.ReadBoolean();
			_itemId = reader.ReadInt32();
			_modifierGroupId = reader.ReadInt32();
			_plain = reader.ReadBoolean();
			_position = reader.ReadInt16();
			_printInKitchen = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_automaticallyAdd);
			writer.WriteBoolean(_isIncluded);
			writer.WriteInt32(_itemId);
			writer.WriteInt32(_modifierGroupId);
			writer.WriteBoolean(_plain);
			writer.WriteInt16(_position);
			writer.WriteBoolean(_printInKitchen);
		}
	}
}
