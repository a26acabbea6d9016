using System;

namespace Pos
{
    #region Class

    /// <summary>
    ///     Reports deposit amounts on open orders.
    /// </summary>
    [Serializable]
    public class OpenOrderDepositCriteria : ReportCriteriaBase
    {
    }

    #endregion
}
