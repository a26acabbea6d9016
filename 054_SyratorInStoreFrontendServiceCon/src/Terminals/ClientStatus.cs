namespace Syrator.InStoreFrontendService.Contracts.Terminals
{
    /// <summary> Possible states of a connected client. </summary>
    public enum ClientStatus : byte
    {
        /// <summary> The client is offline. </summary>
        Offline,
        
        /// <summary> The client is online. </summary>
        Online,
    
        /// <summary> The client has a synchronization failure. </summary>
        SynchronizationFailure,

        /// <summary> The client is connected but currently unsynchronized. </summary>
        Unsynchronized
    }

}
