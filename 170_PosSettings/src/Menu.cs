/*
 * Holds a menu's category list and its display settings (display mode, optional row and column
 * counts, and whether unavailable items are hidden), serialized after the base named fields in the
 * same order by Read and Write.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A menu: its categories and how they are shown.
	/// </summary>
	[DataContract]
	public class Menu : NamedSettingsObject
	{
		/// <summary>
		/// Starts empty so that categories can be added before any Read. Read replaces it.
		/// </summary>
		private List<MenuMenuCategory> _categories = new List<MenuMenuCategory>();
		/// <summary>
		/// Row and column counts are nullable bytes, so each ranges from 0 to 255 or is unset. The
		/// ByteNull pair keeps null distinct from 0.
		/// </summary>
		private byte? _columnCount;
		private MenuDisplayMode _displayMode;
		private bool _hideUnavailableItems;
		private byte? _rowCount;

		[DataMember]
		public List<MenuMenuCategory> Categories
		{
			get { return _categories; }
			set { SetProperty(ref _categories, value); }
		}

		[DataMember]
		public byte? ColumnCount
		{
			get { return _columnCount; }
			set { SetProperty(ref _columnCount, value); }
		}

		[DataMember]
		public MenuDisplayMode DisplayMode
		{
			get { return _displayMode; }
			set { SetProperty(ref _displayMode, value); }
		}

		[DataMember]
		public bool HideUnavailableItems
		{
			get { return _hideUnavailableItems; }
			set { SetProperty(ref _hideUnavailableItems, value); }
		}

		[DataMember]
		public byte? RowCount
		{
			get { return _rowCount; }
			set { SetProperty(ref _rowCount, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_categories = reader.ReadObjectList<MenuMenuCategory>();
			_columnCount = reader.ReadByteNull();
			// The display mode is cast from a plain byte with no check that the value is defined.
			_displayMode = (MenuDisplayMode)reader.ReadByte();
			_hideUnavailableItems = reader.ReadBoolean();
			_rowCount = reader.ReadByteNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObjectList(_categories);
			writer.WriteByteNull(_columnCount);
			writer.WriteByte((byte)_displayMode);
			writer.WriteBoolean(_hideUnavailableItems);
			writer.WriteByteNull(_rowCount);
		}
	}
}
