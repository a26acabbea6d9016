/*
 * Report criteria that adds no fields, properties or overrides to ReportCriteriaBase.
 */
using Syrator.Foundation;
using System;

namespace Pos
{
    [Serializable]
    public class VoidDetailsCriteria : ReportCriteriaBase
    {
        #region Constructors

        public VoidDetailsCriteria()
        {
        }

        #endregion
    }
}
