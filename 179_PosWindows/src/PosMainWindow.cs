using System;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;

namespace Pos.Windows
{
    /// <summary>
    /// Base of the terminal's main window (the ordering screen): the client and settings it works
    /// with, and each state event the client processes, handed to IntegrationEventCapture.
    /// </summary>
    public class PosMainWindow : PosBaseWindow
    {
        private readonly PosWindowsClient _client;

        public PosMainWindow()
        {
            _client = PosWindowsClient.Instance;
            if (_client != null)
            {
                _client.EventProcessed += OnClientEventProcessed;
                Closed += (sender, e) => _client.EventProcessed -= OnClientEventProcessed;
            }
        }

        protected ClientInterface ClientInterface => PosWindowsClient.ClientInterface;

        protected ILocationSettings Settings => ClientInterface.Settings;

        protected DataSet DataSet => ClientInterface.DataSet;

        /// <summary>
        /// Hands a state event the client has processed to the window's integrations (displays,
        /// kitchen, timers); the main window of a kind of terminal says what they are.
        /// </summary>
        protected virtual void IntegrationEventCapture(PosEventArgs eventArgs)
        {
        }

        private void OnClientEventProcessed(object sender, PosEventArgs e)
        {
            IntegrationEventCapture(e);
        }

        /// <summary>
        /// The order items selected on the window's order list; none on a window without one.
        /// </summary>
        public virtual OrderItems GetSelectedItems() => new OrderItems();
    }
}
