/*
 * Requires a screen to have at least one non-deleted startup panel. It then passes its panel links
 * to ValidateChildCollection with the PanelId selector and the Panels lookup.
 */
using System.Linq;
using Pos.Settings.Typing;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    internal class ScreenValidator : NodeSettingsValidator
    {
        #region Constructors

        public ScreenValidator(ValidationContext validationContext) : base(validationContext) { }

        #endregion

        private Screen Screen => Target as Screen;

        /// <summary>
        /// Screen validator
        /// </summary>
        protected override void ValidateCore()
        {
	        // An empty or fully deleted panel list only warns, and the return leaves the panel
	        // links unchecked.
	        if ( Screen.Panels.WhereNotDeleted().FirstOrDefault() == null )
	        {
                AddSimpleValidationMessage("No startup panels defined.", ValidationMessageSeverity.Warning);
		        return;
	        }

	        // validate panels
	        ValidateChildCollection(Screen.Panels, i => i.PanelId, i => i.Panels, "PanelId", DataType.Panel);

		}
    }
}
