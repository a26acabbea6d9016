using Pos.InStoreClientService.Data;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Defines an interface to transition the inStore application integrate with the new architecture  
    /// </summary>
    public interface IInStoreFrontendServiceTransitionService
    {
        /// <summary>
        /// Ensures the ISFS access key exists when it is needed for communication with ISFS
        /// </summary>
        void EnsureIsfsAccessKeyExists();

        /// <summary>
        /// Verifies all ISFS configuration across existing terminals is up to date
        /// </summary>
        void EnsureIsfsConfigurationIsCurrent(EnvironmentInfo environmentInfo);
    }
}
