using System;

namespace Pos
{
    #region Class

    /// <summary>
    ///     Refund detail report for refunds performed during the selected period.
    /// </summary>
    [Serializable]
    public class RefundDetailCriteria : ReportCriteriaBase
    {
    }

    #endregion
}
