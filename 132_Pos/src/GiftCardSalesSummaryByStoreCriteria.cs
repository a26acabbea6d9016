using System;

namespace Pos
{
    #region Class

    /// <summary>
    ///     List of orders per business period that have gift cards.
    /// </summary>
    [Serializable]
    public class GiftCardSalesSummaryByStoreCriteria : ReportCriteriaBase
    {
    }

    #endregion
}
