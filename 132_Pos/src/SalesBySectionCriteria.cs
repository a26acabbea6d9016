/*
 * Report criteria that carries only what ReportCriteriaBase defines, with no extra fields.
 */
using Syrator.Foundation;
using System;

namespace Pos
{
    [Serializable]
    public class SalesBySectionCriteria : ReportCriteriaBase
    {
        #region Constructors

        public SalesBySectionCriteria()
        {
        }

        #endregion
    }
}
