/*
 * Computes an integer check digit from a survey code string.
 */
namespace Pos.Windows.Interfaces.SurveyCode
{
    public interface ICheckDigitCalculator
    {
        int GetCheckDigit(string surveyCode);
    }
}
