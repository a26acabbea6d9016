/*
 * Maps screens to panels. ScreenPanel is one pairing with its own Id, and ScreenPanels holds the
 * pairings and answers GetPanelId. GetPanelId returns the first pairing for the exact screen,
 * otherwise the first pairing with ScreenId 0 as a global fallback, otherwise panel 0. For
 * example, with pairings (screen 0, panel 5) and (screen 3, panel 7), screen 3 gives 7, screen 9
 * gives 5, and an empty list gives 0. The list persists as a count followed by each pairing, or as
 * repeated ScreenPanel XML elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Syrator;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Syrator.Settings.Common;

using Pos.Resources;

namespace Pos
{
	#region ScreenPanel
	[Serializable]
	public class ScreenPanel : ISerialize, IXmlSerialize, IUniqueKeyInt32
	{
		#region Properties
		#region Public
		public int Id { get; set; }

		[XmlSerializeDefault("0")]
		public int PanelId { get; set; }

		[XmlSerializeDefault("0")]
		public int ScreenId { get; set; }
		#endregion Public
		#endregion Properties

		/// <summary>
		/// Produces the copy with BinarySerializer rather than by copying properties one at a time.
		/// </summary>
		public ScreenPanel Clone()
		{
			return BinarySerializer.Clone(this);
		}

		#region ISerialize Members
		void ISerialize.Read(IReader reader)
		{
			Id = reader.ReadInt32();
			PanelId = reader.ReadInt32();
			ScreenId = reader.ReadInt32();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Id);
			writer.WriteInt32(PanelId);
			writer.WriteInt32(ScreenId);
		}
		#endregion

		#region IXmlSerialize Members
		void IXmlSerialize.Read(IXmlReader reader)
		{
			// Id falls back to its current value, while PanelId and ScreenId fall back to 0. For
			// ScreenId, 0 is the value GetPanelId treats as a global pairing.
			Id = reader.ReadInt32("Id", Id);
			PanelId = reader.ReadInt32("PanelId", 0);
			ScreenId = reader.ReadInt32("ScreenId", 0);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteInt32("Id", Id);
			writer.WriteInt32("PanelId", PanelId, 0);
			writer.WriteInt32("ScreenId", ScreenId, 0);
		}
		#endregion IXmlSerialize Members
	}
	#endregion ScreenPanel

	#region ScreenPanels
	/// <summary>
	/// Defines a collection of panels to be selectable from a specific screen.
	/// </summary>
	[Serializable]
	public class ScreenPanels : List<ScreenPanel>, ISerialize, IXmlSerialize
	{
		#region Logic
		#region Public
		/// <summary>
		/// Find panelId that corresponds to the passed screen id.
		/// </summary>
		public int GetPanelId(int screenId)
		{
			// Search for screen first
			foreach (ScreenPanel screenPanel in this)
				if (screenPanel.ScreenId == screenId)
					return screenPanel.PanelId;

			// Search for global screenpanel
			foreach (ScreenPanel globalPanels in this)
				if (globalPanels.ScreenId == 0)
					return globalPanels.PanelId;

			// If we don't find the panel using the provided screenId
			// then we must return PanelId 0 which is default.
			return 0;
		}
		#endregion Public
		#endregion Logic

		#region ISerialize Members
		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			// Presizes to the stored count; List throws if it is negative or below the number of
			// items it already holds.
			Capacity = count;
			for (int i = 0; i < count; i++)
			{
				ScreenPanel screenPanel = reader.ReadObject<ScreenPanel>();
				Add(screenPanel);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (ScreenPanel screenPanel in this)
				writer.WriteObject(screenPanel);
		}
		#endregion

		#region IXmlSerialize Members
		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectListItems<ScreenPanel>("ScreenPanel", this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems<ScreenPanel>("ScreenPanel", this);
		}
		#endregion IXmlSerialize Members
	}
	#endregion ScreenPanels
}
