using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// One panel of a screen.
	/// </summary>
	[DataContract]
	public class ScreenPanel : KeyedSettingsObject
	{
		private int _panelId;

		[DataMember]
		public int PanelId
		{
			get { return _panelId; }
			set { SetProperty(ref _panelId, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_panelId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_panelId);
		}
	}
}
