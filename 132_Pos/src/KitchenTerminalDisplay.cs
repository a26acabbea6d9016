/*
 * Serializable settings type that adds nothing, so only base fields are serialized.
 */
using System;

namespace Pos
{
    [Serializable]
    public class KitchenTerminalDisplay : SettingsObjectBase
    {
    }
}
