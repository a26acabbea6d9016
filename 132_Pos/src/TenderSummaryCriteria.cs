/*
 * Report criteria with no properties of its own; ReportCriteriaBase supplies everything.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class TenderSummaryCriteria : ReportCriteriaBase
    {
        #region Constructor

        public TenderSummaryCriteria()
        {
        }

        #endregion
    }
}
