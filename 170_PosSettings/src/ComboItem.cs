using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// One item that fills a combo component.
	/// </summary>
	[DataContract]
	public class ComboItem : KeyedSettingsObject
	{
		private int _itemId;

		[DataMember]
		public int ItemId
		{
			get { return _itemId; }
			set { SetProperty(ref _itemId, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_itemId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_itemId);
		}
	}
}
