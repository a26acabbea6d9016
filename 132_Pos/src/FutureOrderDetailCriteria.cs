using System;

namespace Pos
{
    #region Class

    /// <summary>
    ///     Detailed list of future orders.
    /// </summary>
    [Serializable]
    public class FutureOrderDetailCriteria : ReportCriteriaBase
    {
    }

    #endregion
}
