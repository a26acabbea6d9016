namespace Pos.Windows.Service.Patch
{
    /// <summary>
    /// Defines an interface for the immediate patch discovery service.
    /// </summary>
    public interface IImmediatePatchDiscoveryService
    {
        /// <summary>
        /// Starts the immediate patch discovery service.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops the immediate patch discovery service.
        /// </summary>
        void Stop();
    }
}
