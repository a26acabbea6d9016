/*
 * Builds one terminals model per order confirmation display from the client interface and caches
 * the list. The update methods therefore act on the same row objects that the last
 * GetOrderConfirmationDisplayTerminalsModels call returned. Before the first call the cache is
 * empty, so updates do nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Pos.Common.Mvvm.Base;
using Pos.Windows.Interfaces.OrderConfirmationDisplay;

namespace Pos.Windows.ViewModels.OrderConfirmationDisplay
{
    /// <summary>
    /// The order confirmation displays of the terminal's state, each with the terminals eligible to
    /// claim it. Updates change the rows last read.
    /// </summary>
    public class OrderConfirmationDisplayConfigurationModel : BindableBase, IOrderConfirmationDisplayConfigurationModel
    {
        private IClientInterface _clientInterface;
        private bool _isInitialized;
        private List<IOrderConfirmationDisplayTerminalsModel> _terminalsModels = new List<IOrderConfirmationDisplayTerminalsModel>();

        public bool IsInitialized
        {
            get { return _isInitialized; }
            private set { SetProperty(ref _isInitialized, value, nameof(IsInitialized)); }
        }

        public OrderConfirmationDisplayConfigurationModel(IClientInterface clientInterface)
        {
            Initialize(clientInterface);
        }

        /// <summary>
        /// Can be called again with another client interface; the cached rows stay until the next
        /// read rebuilds them.
        /// </summary>
        public void Initialize(IClientInterface clientInterface)
        {
            _clientInterface = clientInterface;
            IsInitialized = true;
        }

        public List<IOrderConfirmationDisplayTerminalsModel> GetOrderConfirmationDisplayTerminalsModels()
        {
            var terminals = _clientInterface.GetTerminals();
            // A null list of displays gives an empty list, and every model gets the same full
            // terminal list. Each call replaces the cache, so models returned earlier no longer
            // receive updates.
            _terminalsModels = (_clientInterface.GetOrderConfirmationDisplays() ?? Enumerable.Empty<Pos.State.Interfaces.IOrderConfirmationDisplay>())
                .Select(ocd => (IOrderConfirmationDisplayTerminalsModel)new OrderConfirmationDisplayTerminalsModel(ocd, terminals))
                .ToList();
            return _terminalsModels;
        }

        public void UpdateOrderConfirmationDisplayClaimableTerminals(int orderConfirmationDisplayId, int terminalId, bool isClaimable)
        {
            // An id with no matching row is ignored without raising an error.
            _terminalsModels.FirstOrDefault(m => m.OrderConfirmationDisplayId == orderConfirmationDisplayId)?.UpdateClaimableTerminal(terminalId, isClaimable);
        }

        public void UpdateOrderConfirmationDisplayAutoClaimableTerminal(int orderConfirmationDisplayId, int terminalId)
        {
            // An unknown display id is ignored here too; the matching row model handles the
            // terminal change.
            _terminalsModels.FirstOrDefault(m => m.OrderConfirmationDisplayId == orderConfirmationDisplayId)?.UpdateAutoClaimableTerminal(terminalId);
        }
    }
}
