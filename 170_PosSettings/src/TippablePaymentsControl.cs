/*
 * Defines a tippable-payments panel control with background and border colour options and an
 * opacity value, which is streamed as a double after the base panel fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The list of payments that can still take a tip.
	/// </summary>
	[DataContract]
	public class TippablePaymentsControl : PanelControl
	{
		double _opacity;

		[DataMember]
		public double Opacity
		{
			get { return _opacity; }
			set { SetProperty(ref _opacity, value); }
		}

		public TippablePaymentsControl() : base(PanelControlType.TippablePaymentsControl, PanelControlOptions.HasBackgroundColor | PanelControlOptions.HasBorderColor)
		{
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// Nothing here limits opacity to a range, so any double read back is kept as it is.
			_opacity = reader.ReadDouble();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteDouble(_opacity);
		}
	}
}
