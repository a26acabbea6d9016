using System;

namespace Pos.Settings
{
    /// <summary>
    /// Defines the different types of Questions that are available.
    /// </summary>
    [Flags]
    public enum SurveyQuestionType : byte
    {
        /// <summary>
        /// Default/Invalid type - should not be used on <see cref="SurveyQuestionBase"/>
        /// </summary>
        None = 0,

        /// <summary>
        /// Short text input - up to <see cref="SurveyQuestionBase.MaximumLength"/>
        /// </summary>
        SingleLineText = 1,

        /// <summary>
        /// One or more options <see cref="SurveyQuestionBase.Choices"/> are displayed with the ability to select only one option.
        /// </summary>
        SelectSingle = 2,

        /// <summary>
        /// One or more options <see cref="SurveyQuestionBase.Choices"/> are displayed with the ability to select one or more options.
        /// </summary>
        SelectMultiple = 4,

        /// <summary>
        /// Long text input - up to <see cref="SurveyQuestionBase.MaximumLength"/>
        /// </summary>
        MultiLineText = 8,

        /// <summary>
        /// Date input style.
        /// </summary>
        Date = 22,

        /// <summary>
        /// Rating controls - each <see cref="SurveyQuestionBase.Choices"/> is used as one of the rating items.
        /// </summary>
        Rating = 50,

        /// <summary>
        /// Dropdown list of choices <see cref="SurveyQuestionBase.Choices"/>
        /// </summary>
        DropDownList = 100
    }
}
