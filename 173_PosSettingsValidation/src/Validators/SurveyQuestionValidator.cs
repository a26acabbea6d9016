/*
 * Checks a survey question by passing its Values list to ValidateSortPositions, with each value's
 * Position as the key.
 */
using Syrator.Extensions;

namespace Pos.Settings.Validation.Validators
{
    internal class SurveyQuestionValidator : NodeSettingsValidator
    {
        #region Constructors

        public SurveyQuestionValidator(ValidationContext validationContext) : base(validationContext) { }

        #endregion

        /// <summary>
        /// Target cast to SurveyQuestion; null for any other type.
        /// </summary>
        private SurveyQuestion SurveyQuestion => Target as SurveyQuestion;

        /// <summary>
        /// Generic survey question validator
        /// </summary>
        protected override void ValidateCore()
        {
            // validate Survey question Values list
            ValidateSortPositions(SurveyQuestion.Values, i => i.Position);
        }
    }
}
