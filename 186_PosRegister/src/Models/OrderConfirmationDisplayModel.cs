/*
 * Builds the tooltip text for a button that claims an order confirmation display, and signals when
 * that text should be refreshed. Initialize stores the display id, subscribes to the client's
 * processed-event stream and raises UpdateToolTip. Each processed event raises it again when any
 * displays are configured. Listeners react by calling GetToolTipMessage, which clears the flag and
 * reads current display and terminal data through the client interface. Dispose unsubscribes from
 * the shared client instance.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.Common.Mvvm.Base;
using Pos.Register.Resources;
using Pos.Settings;
using Pos.State.Interfaces;
using Pos.Windows;
using Pos.Windows.Interfaces.Models;

namespace Pos.Register.Models
{
    public class OrderConfirmationDisplayModel : ComputedBindableBase, IOrderConfirmationDisplayModel
    {
        #region Fields

        private readonly IClientInterface _clientInterface;
        /// <summary>
        /// Display id set by Initialize; zero or negative means no display and an empty tooltip.
        /// </summary>
        private int _id;
        private bool _isDisposed;
        private readonly ILogger<IOrderConfirmationDisplayModel> _logger;
        private bool _updateToolTip;

        #endregion

        #region Properties

        /// <summary>
        /// Works as a signal rather than state: set to true to ask listeners to refresh, and set
        /// back to false by GetToolTipMessage.
        /// </summary>
        public bool UpdateToolTip
        {
            get => _updateToolTip;
            private set => SetProperty(ref _updateToolTip, value);
        }

        #endregion

        #region Constructors

        public OrderConfirmationDisplayModel(ILogger<IOrderConfirmationDisplayModel> logger, IClientInterface clientInterface)
        {
            _logger = logger;
            _clientInterface = clientInterface ?? throw new ArgumentNullException(nameof(IClientInterface));
        }

        #endregion

        #region Protected functions

        protected void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // The static client instance may be null, in which case Initialize made no
                // subscription to remove.
                if (PosWindowsClient.Instance != null)
                {
                    PosWindowsClient.Instance.EventProcessed -= PosWindowsClientOnEventProcessed;
                }

                _logger.LogDebug("Disposed IOrderConfirmationDisplayModel.");
            }
        }

        #endregion

        #region Public functions

        public void Dispose()
        {
            if (_isDisposed)
            {
                _logger.LogError("Duplicate disposal of IOrderConfirmationDisplayModel attempted.");
                throw new ObjectDisposedException(nameof(ButtonToolTipModel));
            }

            Dispose(true);
            _isDisposed = true;
            GC.SuppressFinalize(this);
        }

        private Terminal GetClaimedTerminal(int terminalId)
        {
            return _clientInterface.GetTerminals().GetById(terminalId);
        }

        /// <summary>
        /// Checks run in order. No id gives empty text. A missing display, or this terminal not
        /// eligible, gives the not-configured message. Eligible but not claimable gives the
        /// not-claimable message. A positive claimed terminal id that resolves gives the claimed-by
        /// message with that terminal's name. Anything else, including an unclaimed display, gives
        /// empty text.
        /// </summary>
        public string GetToolTipMessage()
        {
            // Cleared first so that the next assignment of true is a change and notifies again.
            UpdateToolTip = false;

            if (_id <= 0)
            {
                return string.Empty;
            }

            var ocd = _clientInterface.GetOrderConfirmationDisplay(_id);
            var currentTerminalId = _clientInterface.CurrentTerminalId;

            // Terminal not eligible for claiming then exit function.
            if (ocd == null || !ocd.EligibleTerminalIds.Contains(currentTerminalId))
            {
                return ToolTipMessages.OcdNotConfiguredInSE;
            }

            // Terminal not claimable then exit function.
            if (!ocd.ClaimableTerminalIds.Contains(currentTerminalId))
            {
                return ToolTipMessages.OcdNotSetAsClaimable;
            }

            // Get claiming terminal name if any.
            var claimedTerminalId = ocd.ClaimedTerminalId;

            if (claimedTerminalId.HasValue && claimedTerminalId > 0)
            {
                var claimedTerminal = GetClaimedTerminal(claimedTerminalId.Value);

                if (claimedTerminal != null)
                {
                    return string.Format(ToolTipMessages.OcdClaimedByTerminal, claimedTerminal.Name);
                }
            }

            return string.Empty;
        }


        public void Initialize(int id)
        {
            _id = id;

            if (PosWindowsClient.Instance != null)
            {
                // Removing and then adding leaves one subscription when Initialize is called
                // repeatedly.
                PosWindowsClient.Instance.EventProcessed -= PosWindowsClientOnEventProcessed;
                PosWindowsClient.Instance.EventProcessed += PosWindowsClientOnEventProcessed;
            }

            UpdateToolTip = true;
        }

        #endregion

        #region Private functions

        private void PosWindowsClientOnEventProcessed(object sender, PosEventArgs e)
        {
            // A null or empty display list skips the refresh, so processed events at a location
            // with no displays cause no tooltip work.
            if (_clientInterface?.GetOrderConfirmationDisplays()?.Count == null || _clientInterface.GetOrderConfirmationDisplays().Count == 0)
            {
                return;
            }

            UpdateToolTip = true;
        }

        #endregion
    }
}
