using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A key ingredient counted on kitchen summaries, and the items that hold it.
	/// </summary>
	[DataContract]
	public class KeyIngredient : NamedSettingsObject
	{
		private string _displayText;
		private bool _isActive;
		private List<KeyIngredientItem> _items = new List<KeyIngredientItem>();
		private int _quantity;

		[DataMember]
		public string DisplayText
		{
			get { return _displayText; }
			set { SetProperty(ref _displayText, value); }
		}

		[DataMember]
		public bool IsActive
		{
			get { return _isActive; }
			set { SetProperty(ref _isActive, value); }
		}

		[DataMember]
		public List<KeyIngredientItem> Items
		{
			get { return _items; }
			set { SetProperty(ref _items, value); }
		}

		[DataMember]
		public int Quantity
		{
			get { return _quantity; }
			set { SetProperty(ref _quantity, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_displayText = reader.ReadStringNull();
			_isActive = reader.ReadBoolean();
			_items = reader.ReadObjectList<KeyIngredientItem>();
			_quantity = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteStringNull(_displayText);
			writer.WriteBoolean(_isActive);
			writer.WriteObjectList(_items);
			writer.WriteInt32(_quantity);
		}
	}
}
