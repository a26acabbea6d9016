using System;

namespace Pos
{
    #region Class

    /// <summary>
    ///     Parameters used for the Menu Comparison report
    /// </summary>
    [Serializable]
    public class MenuComparisonCriteria : ReportCriteriaBase
    {
    }

    #endregion
}
