using System;

namespace Pos
{
    #region Class

    /// <summary>
    ///     Summary of declared tips
    /// </summary>
    [Serializable]
    public class DeclaredTipsCriteria : ReportCriteriaBase
    {
    }

    #endregion
}
