using System;

namespace Pos
{
    /// <summary>
    ///     Criteria for TaxByItemReport
    /// </summary>
    [Serializable]
    public class TaxByItemCriteria : ReportCriteriaBase
    {
    }
}
