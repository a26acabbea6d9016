using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// One menu item of a menu category and its position.
	/// </summary>
	[DataContract]
	public class MenuCategoryMenuItem : KeyedSettingsObject
	{
		private int _menuItemId;
		private short _position;

		[DataMember]
		public int MenuItemId
		{
			get { return _menuItemId; }
			set { SetProperty(ref _menuItemId, value); }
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
			_menuItemId = reader.ReadInt32();
			_position = reader.ReadInt16();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_menuItemId);
			writer.WriteInt16(_position);
		}
	}
}
