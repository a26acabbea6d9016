using System;

using Syrator.Foundation;

using ListItem = System.Collections.Generic.KeyValuePair<int, string>;

namespace Pos
{
    /// <summary>
    /// Represents the order list by destination report criteria.
    /// </summary>
    [Serializable]
    public class OrderListByDestinationCriteria : ReportCriteriaBase
    {
    }
}
