using System;

namespace Pos
{
    #region Class

    /// <summary>
    ///     Shows target cash and how accurate the employee's tender is
    /// </summary>
    [Serializable]
    public class EmployeeCashAccuracyCriteria : ReportCriteriaBase
    {
    }

    #endregion
}
