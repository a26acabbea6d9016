/*
 * Shared integer constants: two alpha values for selected sticky button colours, and two
 * thresholds that govern when a reconnect failure is raised, one for request timeouts and one for
 * disconnects.
 */
namespace Pos.Register.Constants
{
    public static class UserDefinedConstants
    {
        public const int StickyButtonSelectedColorAlpha = 102;
        public const int StickyButtonSelectedColorTwoAlpha = 76;
        public const int ConnectionRequestTimeoutThresholdToRaiseReconnectFailed = 2;
        public const int ConnectionDisconnectThresholdToRaiseReconnectFailed = 35;
    }
}
