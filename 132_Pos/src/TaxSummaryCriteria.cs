using System;
using Syrator;

namespace Pos
{
    /// <summary>
    ///     TaxSummaryCriteria report criteria data.
    /// </summary>
    [Serializable]
    public class TaxSummaryCriteria : ReportCriteriaBase
    {
    }
}
