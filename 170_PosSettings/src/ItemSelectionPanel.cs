/*
 * Points at a panel on which an item can be selected, by panel id and optional screen id, and
 * implements IItemPanel. Its stored form is the panel id and then the nullable screen id, after
 * the keyed base data.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A panel on which an item can be selected.
	/// </summary>
	[DataContract]
	public class ItemSelectionPanel : KeyedSettingsObject, IItemPanel
	{
		int _panelId;
		int? _screenId;

		[DataMember]
		public int PanelId
		{
			get { return _panelId; }
			set { SetProperty(ref _panelId, value); }
		}

		[DataMember]
		public int? ScreenId
		{
			get { return _screenId; }
			set { SetProperty(ref _screenId, value); }
		}

		public ItemSelectionPanel()
		{
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// Mirrors Write: a plain 32-bit id first, then the nullable one.
			_panelId = reader.ReadInt32();
			_screenId = reader.ReadInt32Null();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_panelId);
			writer.WriteInt32Null(_screenId);
		}
	}
}
