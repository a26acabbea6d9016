using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// One category of a menu and its position.
	/// </summary>
	[DataContract]
	public class MenuMenuCategory : KeyedSettingsObject
	{
		private int _menuCategoryId;
		private short _position;

		[DataMember]
		public int MenuCategoryId
		{
			get { return _menuCategoryId; }
			set { SetProperty(ref _menuCategoryId, value); }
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
			_menuCategoryId = reader.ReadInt32();
			_position = reader.ReadInt16();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_menuCategoryId);
			writer.WriteInt16(_position);
		}
	}
}
