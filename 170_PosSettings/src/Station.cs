using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A kitchen station.
	/// </summary>
	[DataContract]
	public class Station : NamedSettingsObject
	{
		private Color _displayColor = new Color();

		[DataMember]
		public Color DisplayColor
		{
			get { return _displayColor; }
			set { SetProperty(ref _displayColor, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_displayColor = reader.ReadObject<Color>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObject(_displayColor);
		}
	}
}
