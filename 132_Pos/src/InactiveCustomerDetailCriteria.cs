using System;

using Syrator.Foundation;

using ListItem = System.Collections.Generic.KeyValuePair<int, string>;

namespace Pos
{
    /// <summary>
    /// Represents the inactive customer detail report parameters.
    /// </summary>
    [Serializable]
    public class InactiveCustomerDetailCriteria : ReportCriteriaBase
    {     
    }
}
