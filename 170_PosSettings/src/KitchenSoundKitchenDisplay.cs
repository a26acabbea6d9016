using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// One kitchen display a kitchen sound is limited to.
	/// </summary>
	[DataContract]
	public class KitchenSoundKitchenDisplay : KeyedSettingsObject
	{
		private int _terminalId;

		[DataMember]
		public int TerminalId
		{
			get { return _terminalId; }
			set { SetProperty(ref _terminalId, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_terminalId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_terminalId);
		}
	}
}
