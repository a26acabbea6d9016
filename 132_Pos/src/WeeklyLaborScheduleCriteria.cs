/*
 * Report criteria with no members of its own; the constructor just calls the base constructor.
 */
using Syrator.Foundation;
using System;

namespace Pos
{
    [Serializable]
    public class WeeklyLaborScheduleCriteria : ReportCriteriaBase
    {
        #region Constructors

        public WeeklyLaborScheduleCriteria()
            : base()
        {
        }

        #endregion
    }
}
