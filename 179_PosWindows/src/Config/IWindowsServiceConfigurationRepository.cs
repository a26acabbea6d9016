namespace Pos.Windows.Config
{
    /// <summary>
    /// Intervals, in milliseconds, of the terminal's background services.
    /// </summary>
    public interface IWindowsServiceConfigurationRepository
    {
        long PublishDelayInterval { get; }

        long RetryInterval { get; }
    }
}
