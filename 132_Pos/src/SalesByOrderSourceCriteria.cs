using System;

namespace Pos
{
    /// <summary>
    /// criteria for SalesByOrderSourceReport
    /// </summary>
    [Serializable]
    public class SalesByOrderSourceCriteria : ReportCriteriaBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SalesByOrderSourceCriteria" /> class.
        /// </summary>
        public SalesByOrderSourceCriteria()
        {
        }
    }
}
