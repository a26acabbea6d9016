/*
 * Serializable settings object that adds no members to SettingsObjectBase.
 */
using System;

namespace Pos
{
    [Serializable]
    public class ChildPrice : SettingsObjectBase
    {
    }
}
