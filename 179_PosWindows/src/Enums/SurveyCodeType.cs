namespace Pos.Windows.Enums
{
    /// <summary>
    /// SurveyCodeType enum; used to specify type of survey code.
    /// </summary>
    public enum SurveyCodeType
    {
        /// <summary>
        /// Unknown sits last, so it is not the default value.
        /// </summary>
        Qualtrics,
        Calvavex,
        Unknown
    }
}
