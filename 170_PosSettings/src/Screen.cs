/*
 * Describes a screen's size, its background and default panel colors, and the panels placed on it.
 * Colors are nested objects streamed with ReadObject and WriteObject. The panels are a list
 * streamed with the object-list calls, all after the base named fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A screen and the panels on it.
	/// </summary>
	[DataContract]
	public class Screen : NamedSettingsObject
	{
		/// <summary>
		/// The initializers give a new screen non-null colors and an empty panel list; Read
		/// replaces all three with what the stream holds.
		/// </summary>
		private Color _backgroundColor = new Color();
		private Color _defaultPanelColor = new Color();
		private int _height;
		private List<ScreenPanel> _panels = new List<ScreenPanel>();
		private int _width;

		[DataMember]
		public Color BackgroundColor
		{
			get { return _backgroundColor; }
			set { SetProperty(ref _backgroundColor, value); }
		}

		[DataMember]
		public Color DefaultPanelColor
		{
			get { return _defaultPanelColor; }
			set { SetProperty(ref _defaultPanelColor, value); }
		}

		[DataMember]
		public int Height
		{
			get { return _height; }
			set { SetProperty(ref _height, value); }
		}

		[DataMember]
		public List<ScreenPanel> Panels
		{
			get { return _panels; }
			set { SetProperty(ref _panels, value); }
		}

		[DataMember]
		public int Width
		{
			get { return _width; }
			set { SetProperty(ref _width, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_backgroundColor = reader.ReadObject<Color>();
			_defaultPanelColor = reader.ReadObject<Color>();
			// Height and width are not adjacent in the stream: the panel list lies between them,
			// so both methods must keep this order.
			_height = reader.ReadInt32();
			_panels = reader.ReadObjectList<ScreenPanel>();
			_width = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObject(_backgroundColor);
			writer.WriteObject(_defaultPanelColor);
			writer.WriteInt32(_height);
			writer.WriteObjectList(_panels);
			writer.WriteInt32(_width);
		}
	}
}
