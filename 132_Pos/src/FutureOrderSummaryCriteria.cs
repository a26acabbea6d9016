using System;

using Syrator.Foundation;

using ListItem = System.Collections.Generic.KeyValuePair<int, string>;

namespace Pos
{
    /// <summary>
    /// Represents the future order summary report parameters.
    /// </summary>
    [Serializable]
    public class FutureOrderSummaryCriteria : ReportCriteriaBase
    {    
    }
}
