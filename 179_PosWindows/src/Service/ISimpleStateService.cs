namespace Pos.Windows.Service
{
    /// <summary>
    /// Defines the interface for the simple state service
    /// </summary>
    public interface ISimpleStateService
    {
        /// <summary>
        /// Occurs when state is initialize.
        /// </summary>
        event System.EventHandler StateInitialized;

        /// <summary>
        /// Occurs when state has been synchronized
        /// </summary>
        event System.EventHandler StateSynchronized;
    }
}
