using System;

namespace Pos {
    /// <summary>
    /// Contains the criteria that is passed to report queries
    /// </summary>
    [Serializable]
    public class CreditCardSummaryByMerchantAccountCriteria : ReportCriteriaBase {
    }
}
