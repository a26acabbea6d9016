/*
 * Holds the settings of a lane panel control: an alert border color, a lane style, an opacity and
 * an expander switch, each a data-contract property over a private field. Read and Write extend
 * the base stream format by appending these four values after the base fields, in one fixed order
 * that both methods must share.
 */
using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
	[DataContract]
	public class LaneControl : PanelControl
	{
		private Color _alertBorderColor;
		private LaneStyle _laneStyle;
		private double _opacity;
		private bool _showExpander;

		#region Properties

		[DataMember]
		public Color AlertBorderColor
		{
			get { return _alertBorderColor; }
			set { SetProperty(ref _alertBorderColor, value, "AlertBorderColor"); }
		}

		[DataMember]
		public LaneStyle LaneStyle
		{
			get { return _laneStyle; }
			set { SetProperty(ref _laneStyle, value, "LaneStyle"); }
		}

		[DataMember]
		public double Opacity
		{
			get { return _opacity; }
			set { SetProperty(ref _opacity, value, "Opacity"); }
		}

		[DataMember]
		public bool ShowExpander
		{
			get { return _showExpander; }
			set { SetProperty(ref _showExpander, value, "ShowExpander"); }
		}

		#endregion

		public LaneControl()
			: base
			(
				type: PanelControlType.LaneControl,
				options: PanelControlOptions.HasBackgroundColor |
				PanelControlOptions.HasBorderColor |
				PanelControlOptions.HasFont |
				PanelControlOptions.HasTextColor
			)
		{
			// Gives the alert border its own Color instance, so a new control does not start with
			// a null color.
			AlertBorderColor = new Color();
		}

		/// <summary>
		/// Fields are assigned directly, bypassing the SetProperty setters. The read order must
		/// match Write exactly: base data, color, style byte, double, boolean.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			_alertBorderColor = reader.ReadObject<Color>();
			// The style travels as one byte, so LaneStyle values have to fit in 0 to 255 to
			// round-trip.
			_laneStyle = (LaneStyle)reader.ReadByte();
			_opacity = reader.ReadDouble();
			_showExpander = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			// Base fields go first so that Read, which also calls the base first, finds them at
			// the same position.
			base.Write(writer);

			writer.WriteObject(_alertBorderColor);
			writer.WriteByte((byte)(_laneStyle));
			writer.WriteDouble(_opacity);
			writer.WriteBoolean(_showExpander);
		}
	}
}
