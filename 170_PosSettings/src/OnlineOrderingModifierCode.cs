using Syrator.Foundation;


namespace Pos.Settings
{
	/// <summary>
	/// Modifier code (sauce, condiment, side of) associated with a modifier on the menu
	/// </summary>
	[System.Runtime.Serialization.DataContract]
	public class OnlineOrderingModifierCode : KeyedSettingsObject
	{
		private int _modifierCodeId;
		/// <summary>
		/// Gets or sets the modifier code id (sauce, condiment, side of)
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public int ModifierCodeId
		{
			get { return _modifierCodeId; }
			set { SetProperty(ref _modifierCodeId, value); }
		}

		private short _position;
		/// <summary>
		/// Gets or sets the sort order
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public short Position
		{
			get { return _position; }
			set { SetProperty(ref _position, value); }
		}

		/// <summary>
		/// Read the contents of this object from the specified reader.
		/// </summary>
		/// <param name="reader">The IReader to read from.</param>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			_modifierCodeId = reader.ReadInt32();
			// Position is stored as a 16-bit value, so a sort order must fit in the range -32768
			// to 32767.
			_position = reader.ReadInt16();
		}

		/// <summary>
		/// Writes the contents of this object to the specified writer.
		/// </summary>
		/// <param name="writer">The IWriter to write to.</param>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteInt32(_modifierCodeId);
			// The order must match Read: the id as 32 bits, then the position as 16 bits.
			writer.WriteInt16(_position);
		}
	}
}
