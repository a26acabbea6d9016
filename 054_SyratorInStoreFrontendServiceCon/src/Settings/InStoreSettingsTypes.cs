namespace Syrator.InStoreFrontendService.Contracts.Settings
{
    /// <summary> Represents the granularity at which settings can be controlled. </summary>
    public enum InStoreSettingsTypes
    {
        /// <summary> Settings relating to the Integrations section in Menu Builder. </summary>
        Integrations = 1,
        /// <summary> The location's settings. </summary>
        LocationSettings = 2
    }
}
