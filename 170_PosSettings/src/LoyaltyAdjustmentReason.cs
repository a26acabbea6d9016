/*
 * Declares no members, so everything it stores and serializes comes from the base it extends.
 */
namespace Pos.Settings
{
    [System.Runtime.Serialization.DataContractAttribute()]
    public class LoyaltyAdjustmentReason : NamedSettingsObject
    {
    }
}
