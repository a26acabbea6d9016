using Pos.InStoreClientServiceProxy;
using Pos.Windows.Eventing;

namespace Pos.Windows.Connectivity
{
    /// <summary>
    /// A connection with the service host proxy and the receiver of the events it brings.
    /// </summary>
    public interface IBoundEventProcessor
    {
        IExecuteConnectionRequests Connection { get; }

        IEventReceiver EventReceiver { get; }

        PosServiceProxy EventRouter { get; }

        bool ListenToAllTopics { get; }

        IPosService PosRepository { get; }

        void UpdateServerStatus(bool online);
    }
}
