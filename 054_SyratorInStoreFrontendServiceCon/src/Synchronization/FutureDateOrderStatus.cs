namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
    /// <summary> Represents the processing states of a future date order. </summary>
    public enum FutureDateOrderStatus : byte
    {
        /// <summary> The Future Date Order has not been initialized. </summary>
        None = 0,
        
        /// <summary> The Future Date Order has been initialized. </summary>
        Pending,

        /// <summary> The Future Date Order has been processed including history files being created. </summary>
        Processed,

        /// <summary> The Future Date Order has been closed.</summary>
        Closed
    }
}
