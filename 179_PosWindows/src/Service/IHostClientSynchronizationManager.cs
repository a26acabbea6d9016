namespace Pos.Windows.Service
{
    /// <summary>
    /// The part of the client synchronization manager that the client host side reports lost synchronization to.
    /// </summary>
    public interface IHostClientSynchronizationManager
    {
        void HandleConnectionLost();

        void HandleStateSychronizationLost();
    }
}
