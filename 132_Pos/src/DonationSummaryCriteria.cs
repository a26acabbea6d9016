using System;

namespace Pos
{
    #region Class

    /// <summary>
    ///     Summary of donations
    /// </summary>
    [Serializable]
    public class DonationSummaryCriteria : ReportCriteriaBase
    {
    }

    #endregion
}
