using System;

namespace Pos
{
    #region Class

    /// <summary>
    ///     Reopened orders details
    /// </summary>
    [Serializable]
    public class ReopenedOrderCriteria : ReportCriteriaBase
    {
    }

    #endregion
}
