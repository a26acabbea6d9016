using System;

namespace Pos
{
    /// <summary>
    /// A reason for editing a shift.
    /// </summary>
    [Serializable]
    public class ShiftEditReason : SettingsObjectBase
    {
    }
}
