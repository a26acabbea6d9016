using System;

using Syrator.Foundation;

using ListItem = System.Collections.Generic.KeyValuePair<int, string>;

namespace Pos
{
    /// <summary>
    /// Represents a sales and labor summary by location criteria
    /// </summary>
    [Serializable]
    public class SalesAndLaborSummaryByLocationCriteria : ReportCriteriaBase
    {
    }
}
