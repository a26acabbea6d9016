/*
 * Report criteria type that inherits all fields and serialization from ReportCriteriaBase.
 */
using Syrator.Foundation;
using System;

namespace Pos
{
    [Serializable]
    public class SalesCriteria : ReportCriteriaBase
    {
        #region Constructor

        public SalesCriteria()
        {
        }

        #endregion
    }
}
