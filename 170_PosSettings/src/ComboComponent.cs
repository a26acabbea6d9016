using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// One component of a combo and the items that fill it.
	/// </summary>
	[DataContract]
	public class ComboComponent : NamedSettingsObject
	{
		private bool _isPrimary;
		private List<ComboItem> _items = new List<ComboItem>();

		[DataMember]
		public bool IsPrimary
		{
			get { return _isPrimary; }
			set { SetProperty(ref _isPrimary, value); }
		}

		[DataMember]
		public List<ComboItem> Items
		{
			get { return _items; }
			set { SetProperty(ref _items, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_isPrimary = reader.ReadBoolean();
			_items = reader.ReadObjectList<ComboItem>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_isPrimary);
			writer.WriteObjectList(_items);
		}
	}
}
