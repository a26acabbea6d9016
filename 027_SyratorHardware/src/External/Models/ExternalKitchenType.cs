/*
 * Selects the external kitchen integration; None is the default zero value.
 */
namespace Syrator.Hardware.External.Models
{
    public enum ExternalKitchenType
    {
        None,
        ZENMEREXAutomations,
    }
}
