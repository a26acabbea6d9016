/*
 * Derives from PosException and adds nothing but a parameterless constructor.
 */
namespace Pos.Exceptions
{
    public class DuplicateSurveyResponseException : PosException
    {
        #region Construction

        public DuplicateSurveyResponseException() { }

        #endregion
    }
}
