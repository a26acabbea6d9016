/*
 * A serializable settings object that adds no members to SettingsObjectBase.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class FloorPlan : SettingsObjectBase
    {
    }
}
