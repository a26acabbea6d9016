/*
 * Checks a survey's question links. ValidateChildCollection receives each link's SurveyQuestionId
 * with the SurveyQuestions lookup, and then ValidateSortPositions receives each link's Position.
 * Both calls run, since nothing returns in between.
 */
using Syrator.Extensions;
using Pos.Settings.Typing;

namespace Pos.Settings.Validation.Validators
{
    internal class SurveyValidator : NodeSettingsValidator
    {
        #region Constructors

        public SurveyValidator(ValidationContext validationContext) : base(validationContext) { }

        #endregion

        /// <summary>
        /// Null when Target is not a Survey.
        /// </summary>
        private Survey Survey => Target as Survey;

        /// <summary>
        /// Generic survey validator
        /// </summary>
        protected override void ValidateCore()
        {
            // validate SurveySurveyQuestion objects
            ValidateChildCollection(Survey.Questions, i => i.SurveyQuestionId, i => i.SurveyQuestions, "SurveyQuestionId", DataType.SurveyQuestion);

            // validate Survey Questions sort order 
            ValidateSortPositions(Survey.Questions, i => i.Position);
        }
    }
}
