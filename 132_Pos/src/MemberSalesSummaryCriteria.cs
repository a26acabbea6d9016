using System;

namespace Pos
{
    #region Class

    /// <summary>
    ///     List of all orders during a specified period for members
    /// </summary>
    [Serializable]
    public class MemberSalesSummaryCriteria : ReportCriteriaBase
    {
    }

    #endregion
}
