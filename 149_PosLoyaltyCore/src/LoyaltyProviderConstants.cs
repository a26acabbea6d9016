/*
 * Holds the "ApiKey: " label, trailing space included, that LogSettingsUsed looks for when
 * masking.
 */
namespace Pos.Loyalty.Core
{
    public class LoyaltyProviderConstants
    {
        public const string RBIAPIKey = "ApiKey: ";
    }
}
