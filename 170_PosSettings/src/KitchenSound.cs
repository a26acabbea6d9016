/*
 * Holds one kitchen sound setting and converts it to and from the settings reader and writer. Code
 * that sets the properties goes through the base SetProperty, while Read assigns the backing
 * fields directly, so loading never passes through the setters. Read and Write each handle the
 * base fields first and then this class's fields in alphabetical order, and the two sequences must
 * stay identical.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A sound kitchen displays play on a trigger, limited to destinations and displays.
	/// </summary>
	[DataContract]
	public class KitchenSound : KeyedSettingsObject
	{
		/// <summary>
		/// Nullable, and carried by the ReadInt32Null and WriteInt32Null pair so that a missing
		/// destination survives a round trip as null.
		/// </summary>
		private int? _destinationId;
		private bool _enabled;
		/// <summary>
		/// The two Limit flags sit beside the ValidDestinations and ValidTerminalIds lists, but
		/// nothing here ties them together, so the lists are kept and written whatever the flags
		/// say.
		/// </summary>
		private bool _limitDestinations;
		private bool _limitKitchenDisplays;
		private string _name;
		private int _soundId;
		private TriggerPromptType _trigger;
		/// <summary>
		/// Both lists start empty, so a new instance can be filled before any Read. Read then
		/// replaces them with what ReadObjectList returns.
		/// </summary>
		private List<KitchenSoundDestination> _validDestinations = new List<KitchenSoundDestination>();
		private List<KitchenSoundKitchenDisplay> _validTerminalIds = new List<KitchenSoundKitchenDisplay>();

		[DataMember]
		public int? DestinationId
		{
			get { return _destinationId; }
			set { SetProperty(ref _destinationId, value); }
		}

		[DataMember]
		public bool Enabled
		{
			get { return _enabled; }
			set { SetProperty(ref _enabled, value); }
		}

		[DataMember]
		public bool LimitDestinations
		{
			get { return _limitDestinations; }
			set { SetProperty(ref _limitDestinations, value); }
		}

		[DataMember]
		public bool LimitKitchenDisplays
		{
			get { return _limitKitchenDisplays; }
			set { SetProperty(ref _limitKitchenDisplays, value); }
		}

		[DataMember]
		public string Name
		{
			get { return _name; }
			set { SetProperty(ref _name, value); }
		}

		[DataMember]
		public int SoundId
		{
			get { return _soundId; }
			set { SetProperty(ref _soundId, value); }
		}

		[DataMember]
		public TriggerPromptType Trigger
		{
			get { return _trigger; }
			set { SetProperty(ref _trigger, value); }
		}

		[DataMember]
		public List<KitchenSoundDestination> ValidDestinations
		{
			get { return _validDestinations; }
			set { SetProperty(ref _validDestinations, value); }
		}

		[DataMember]
		public List<KitchenSoundKitchenDisplay> ValidTerminalIds
		{
			get { return _validTerminalIds; }
			set { SetProperty(ref _validTerminalIds, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_destinationId = reader.ReadInt32Null();
			_enabled = reader.ReadBoolean();
			_limitDestinations = reader.ReadBoolean();
			_limitKitchenDisplays = reader.ReadBoolean();
			_name = reader.ReadStringNull();
			_soundId = reader.ReadInt32();
			// The trigger travels as one byte. Write casts it down and Read casts the byte back
			// without checking that it names a defined TriggerPromptType, so trigger values must
			// stay within 0 to 255.
			_trigger = (TriggerPromptType)reader.ReadByte();
			_validDestinations = reader.ReadObjectList<KitchenSoundDestination>();
			_validTerminalIds = reader.ReadObjectList<KitchenSoundKitchenDisplay>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32Null(_destinationId);
			writer.WriteBoolean(_enabled);
			writer.WriteBoolean(_limitDestinations);
			writer.WriteBoolean(_limitKitchenDisplays);
			writer.WriteStringNull(_name);
			writer.WriteInt32(_soundId);
			writer.WriteByte((byte)_trigger);
			writer.WriteObjectList(_validDestinations);
			writer.WriteObjectList(_validTerminalIds);
		}
	}
}
