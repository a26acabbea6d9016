/*
 * Builds a survey code string from named values and a custom format string.
 */
using System.Collections.Generic;

namespace Pos.Windows.Interfaces.SurveyCode
{
    public interface ICustomEncoder
    {
        string EncodeSurveyCode(Dictionary<string, string> encodedDictionary, string customEncodingFormat);
    }
}
