using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A key ingredient counted on kitchen summaries.
	/// </summary>
	[DataContract]
	public class KeyIngredient : NamedSettingsObject
	{
		private bool _isActive;
		private string _displayText;
		private int _quantity;

		[DataMember]
		public bool IsActive
		{
			get { return _isActive; }
			set { SetProperty(ref _isActive, value); }
		}

		[DataMember]
		public string DisplayText
		{
			get { return _displayText; }
			set { SetProperty(ref _displayText, value); }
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
			_isActive = reader.ReadBoolean();
			_displayText = reader.ReadStringNull();
			_quantity = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_isActive);
			writer.WriteStringNull(_displayText);
			writer.WriteInt32(_quantity);
		}
	}
}
