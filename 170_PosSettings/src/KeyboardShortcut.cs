/*
 * Named settings record that adds a shortcut type. Read and Write append that type as a single
 * byte after the NamedSettingsObject data, so only enum values 0 to 255 round-trip, and a byte
 * that matches no named member casts to an undefined enum value.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	[DataContract]
	public class KeyboardShortcut : NamedSettingsObject
	{
		#region Private fields
		private KeyboardShortcutType _type;
		#endregion Private fields

		#region DataMembers

		[DataMember]
		public KeyboardShortcutType Type
		{
			get { return _type; }
			set { SetProperty(ref _type, value); }
		}

		#endregion DataMembers

		#region Serialization

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_type = (KeyboardShortcutType)reader.ReadByte();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteByte((byte)_type);
		}

		#endregion Serialization
	}
}
