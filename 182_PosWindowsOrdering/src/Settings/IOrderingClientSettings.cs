namespace Pos.Windows.Ordering.Settings
{
    /// <summary>
    /// Provides an API to get settings for use in an ordering client.
    /// </summary>
    public interface IOrderingClientSettings
    {
        /// <summary>
        /// Gets the development settings.
        /// </summary>
        DevelopmentSettings Development { get; }
    }
}
