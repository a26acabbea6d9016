using System;

namespace Pos
{
    #region Class

    /// <summary>
    ///     Edited shifts
    /// </summary>
    [Serializable]
    public class EditedShiftsCriteria : ReportCriteriaBase
    {
    }

    #endregion
}
