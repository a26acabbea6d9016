/*
 * Checks the whole section list rather than one section: at least one non-deleted section must
 * exist.
 */
using System.Collections.Generic;
using System.Linq;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    internal class SectionValidator : NodeSettingsValidator
    {
        #region Constructors

        public SectionValidator(ValidationContext validationContext) : base(validationContext) { }

        #endregion

        /// <summary>
        /// Target is expected to be the list itself; any other type gives null here.
        /// </summary>
        private List<Section> Sections => Target as List<Section>;

        /// <summary>
        /// Section validator
        /// </summary>
        protected override void ValidateCore()
        {
            // there must be at-least 1 section.
	        if ( Sections.WhereNotDeleted().FirstOrDefault() == null )
            {
                // Reported as an error, not a warning.
                AddSimpleValidationMessage("No sections defined.", ValidationMessageSeverity.Error);
            }

		}
    }
}
