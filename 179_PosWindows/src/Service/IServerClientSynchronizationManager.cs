namespace Pos.Windows.Service
{
    /// <summary>
    /// The part of the client synchronization manager that the server connection side reports lost synchronization to.
    /// </summary>
    public interface IServerClientSynchronizationManager
    {
        void HandleConnectionLost();

        void HandleStateSychronizationLost();
    }
}
