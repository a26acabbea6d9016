namespace Pos.InStoreClientService.Hosting.Synchronization.Validation
{
    /// <summary>
    /// Encapsulates the handling of sync state errors.
    /// </summary>
    public interface ISynchronizeStateErrorHandler
    {
        /// <summary>
        /// Run the fix closest to the source of the error, i.e. server or client side.
        /// </summary>
        void RunFix();
    }
}
