using Pos;

namespace Syrator.Hardware
{
    /// <summary>
    /// Client interface for talking to a cash drawer.
    /// </summary>
    /// <remarks>
    /// The client interface directly subclasses <see cref="Pos.CashDrawer"/>.
    /// </remarks>
    public class ClientCashDrawer : CashDrawer
    {
        /// <summary>
        /// The server that we will forward requests to.
        /// </summary>
        /// <remarks>
        /// <see cref="Syrator.Hardware.CashDrawerServer"/>
        /// </remarks>
        public CashDrawerServer Server { get; set; }

        /// <summary>
        /// Every call is a no-op when no server is set; IsDrawerOpen then reports closed.
        /// </summary>
        public void Initialize(CashDrawerSettings settings)
        {
            if (Server != null)
                Server.Initialize(settings);
        }

        public bool IsDrawerOpen()
        {
            return Server != null && Server.IsDrawerOpen();
        }

        public void Open()
        {
            if (Server != null)
                Server.Open();
        }

        /// <summary>
        /// The server's bool result is dropped, so callers cannot see it here.
        /// </summary>
        public void Close()
        {
            if (Server != null)
                Server.Close();
        }

        public void OpenDrawer()
        {
            if (Server != null)
                Server.OpenDrawer();
        }
    }
}
