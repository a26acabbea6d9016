using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// One item a menu item offers as an option.
	/// </summary>
	[DataContract]
	public class MenuItemOption : KeyedSettingsObject
	{
		private string _displayName;
		private int _itemId;
		private short _position;

		[DataMember]
		public string DisplayName
		{
			get { return _displayName; }
			set { SetProperty(ref _displayName, value); }
		}

		[DataMember]
		public int ItemId
		{
			get { return _itemId; }
			set { SetProperty(ref _itemId, value); }
		}

		[DataMember]
		public short Position
		{
			get { return _position; }
			set { SetProperty(ref _position, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_displayName = reader.ReadStringNull();
			_itemId = reader.ReadInt32();
			_position = reader.ReadInt16();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteStringNull(_displayName);
			writer.WriteInt32(_itemId);
			writer.WriteInt16(_position);
		}
	}
}
