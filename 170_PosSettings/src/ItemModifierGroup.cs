using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// One modifier group of an item and its position.
	/// </summary>
	[DataContract]
	public class ItemModifierGroup : KeyedSettingsObject
	{
		private int _modifierGroupId;
		private short _position;

		[DataMember]
		public int ModifierGroupId
		{
			get { return _modifierGroupId; }
			set { SetProperty(ref _modifierGroupId, value); }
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
			_modifierGroupId = reader.ReadInt32();
			_position = reader.ReadInt16();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_modifierGroupId);
			writer.WriteInt16(_position);
		}
	}
}
