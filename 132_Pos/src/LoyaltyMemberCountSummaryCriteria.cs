using System;

using Syrator.Foundation;

using ListItem = System.Collections.Generic.KeyValuePair<int, string>;

namespace Pos
{
    /// <summary>
    /// Represents the loyalty member count summary report parameters.
    /// </summary>
    [Serializable]
    public class LoyaltyMemberCountSummaryCriteria : ReportCriteriaBase
    {      
    }
}
