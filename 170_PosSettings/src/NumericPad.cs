/*
 * Declares a panel control with no extra fields, defined by its type and by background, border and
 * button-template options.
 */
using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
	[DataContract]
	public class NumericPad : PanelControl
	{
		public NumericPad()
			: base
			(
				type: PanelControlType.NumericPad,
				options: PanelControlOptions.HasBackgroundColor |
				PanelControlOptions.HasBorderColor |
				PanelControlOptions.HasButtonTemplate
			)
		{

		}
	}
}
