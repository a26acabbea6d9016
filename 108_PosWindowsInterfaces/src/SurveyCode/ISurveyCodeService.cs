/*
 * Returns text with survey codes embedded, using the order and its original open time.
 */
using System;

using Pos.State;

namespace Pos.Windows.Interfaces.SurveyCode
{
    public interface ISurveyCodeService
    {
        #region Methods

        string EmbedSurveyCodes(string text, Order order, DateTime originalOpenTime);

        #endregion
    }
}
