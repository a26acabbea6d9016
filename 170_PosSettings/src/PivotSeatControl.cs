using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The seat selector of an order panel.
	/// </summary>
	[DataContract]
	public class PivotSeatControl : PanelControl
	{
		private ControlOrientation _orientation;

		public PivotSeatControl()
			: base(PanelControlType.PivotSeatControl, PanelControlOptions.HasBackgroundColor | PanelControlOptions.HasBorderColor | PanelControlOptions.HasButtonTemplate)
		{
		}

		[DataMember]
		public ControlOrientation Orientation
		{
			get { return _orientation; }
			set { SetProperty(ref _orientation, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_orientation = (ControlOrientation)reader.ReadByte();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteByte((byte)_orientation);
		}
	}
}
