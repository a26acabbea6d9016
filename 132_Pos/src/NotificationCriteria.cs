using System;
using Syrator.Foundation;

namespace Pos
{
    #region Class

    /// <summary>
    ///     Parameters used for retrieving notifications log
    /// </summary>
    [Serializable]
    public class NotificationCriteria : ReportCriteriaBase
    {
    }

    #endregion
}
