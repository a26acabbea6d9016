using System;
using Syrator;


namespace Pos
{
    /// <summary>
    ///     criteria for TaxExemptSalesReport
    /// </summary>
    [Serializable]
    public class TaxExemptSalesCriteria : ReportCriteriaBase
    {
    }
}
