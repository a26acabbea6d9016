using System;

using Syrator.Foundation;

using ListItem = System.Collections.Generic.KeyValuePair<int, string>;

namespace Pos
{
    /// <summary>
    /// Represents the sales and cash summary by location report parameters.
    /// </summary>
    [Serializable]
    public class SalesAndCashSummaryByLocationCriteria : ReportCriteriaBase
    {     
    }
}
