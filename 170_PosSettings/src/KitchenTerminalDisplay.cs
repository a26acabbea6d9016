/*
 * A keyed settings type adding no members beyond KeyedSettingsObject.
 */
namespace Pos.Settings
{
    using Syrator.Foundation;
    
    public class KitchenTerminalDisplay : KeyedSettingsObject
    {
    }
}
