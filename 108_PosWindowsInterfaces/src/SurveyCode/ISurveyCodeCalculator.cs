using System;

using Pos.State;

namespace Pos.Windows.Interfaces.SurveyCode
{
    public interface ISurveyCodeCalculator
    {
        #region Methods

        /// <summary>
        /// includePadding chooses whether the padding number is added. The shorter overload always
        /// includes it.
        /// </summary>
        string GetSurveyCode(Order order, DateTime localOpenTime, bool includePadding);

        /// <summary>
        /// Calculate and returns order survey code with padding number.
        /// </summary>
        /// <param name="order"></param>
        /// <param name="localOpenTime"></param>
        /// <returns></returns>
        string GetSurveyCode(Order order, DateTime localOpenTime);

        #endregion
    }
}
