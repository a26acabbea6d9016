using System;

using Syrator.Foundation;

using ListItem = System.Collections.Generic.KeyValuePair<int, string>;

namespace Pos
{
    /// <summary>
    /// Represents the sales by day report parameters.
    /// </summary>
    [Serializable]
    public class SalesByDayCriteria : ReportCriteriaBase
    {
    }
}
