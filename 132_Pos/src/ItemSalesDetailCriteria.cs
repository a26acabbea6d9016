using System;

namespace Pos
{
    #region Class

    /// <summary>
    ///     List of all items sold during a specified period
    /// </summary>
    [Serializable]
    public class ItemSalesDetailCriteria : ReportCriteriaBase
    {
    }

    #endregion
}
