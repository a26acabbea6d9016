/*
 * Supplies fixed values to the service configuration interface: a publish delay of 5000 and a
 * retry interval of 10000, neither read from any settings.
 */
namespace Pos.Windows.Config
{
    public class WindowsServiceConfigurationRepository : IWindowsServiceConfigurationRepository
    {
        public long PublishDelayInterval
        {
            get
            {
                return 5000;
            }
        }

        public long RetryInterval
        {
            get
            {
                return 10000;
            }
        }
    }
}
