/*
 * Declares a panel control with no settings of its own, defined only by its control type and its
 * background, border and button-template options.
 */
using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
	[DataContract]
	public class MenuCategoryList : PanelControl
	{
		public MenuCategoryList()
			: base
			(
				type: PanelControlType.MenuCategoryList,
				options: PanelControlOptions.HasBackgroundColor |
				PanelControlOptions.HasBorderColor |
				PanelControlOptions.HasButtonTemplate
			)
		{

		}
	}
}
