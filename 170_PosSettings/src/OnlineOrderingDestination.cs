using Syrator.Foundation;


namespace Pos.Settings
{
	/// <summary>
	/// Order destination (driveThru, delivery, etc)
	/// </summary>
	[System.Runtime.Serialization.DataContract]
	public class OnlineOrderingDestination : KeyedSettingsObject
	{
		private int _destinationId;
		/// <summary>
		/// Gets or sets the order destination id
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public int DestinationId
		{
			get { return _destinationId; }
			set { SetProperty(ref _destinationId, value); }
		}

		[SerializeNull]
		private string _instructions;
		/// <summary>
		/// Gets or sets a printable receipt message for the order destination
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string Instructions
		{
			get { return _instructions; }
			set { SetProperty(ref _instructions, value); }
		}

		private bool _isDefault;
		/// <summary>
		/// Gets or sets a value indicating whether this is the default order destination
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public bool IsDefault
		{
			get { return _isDefault; }
			set { SetProperty(ref _isDefault, value); }
		}

		/// <summary>
		/// Read the contents of this object from the specified reader.
		/// </summary>
		/// <param name="reader">The IReader to read from.</param>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			_destinationId = reader.ReadInt32();
			// Instructions may be null, and the null is kept through a write and read rather than
			// turned into an empty string.
			_instructions = reader.ReadStringNull();
			// Read and Write must keep the same order: id, then instructions, then the default
			// flag. Nothing here stops more than one destination being marked as the default.
			_isDefault = reader.ReadBoolean();
		}

		/// <summary>
		/// Writes the contents of this object to the specified writer.
		/// </summary>
		/// <param name="writer">The IWriter to write to.</param>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteInt32(_destinationId);
			writer.WriteStringNull(_instructions);
			writer.WriteBoolean(_isDefault);
		}
	}
}
