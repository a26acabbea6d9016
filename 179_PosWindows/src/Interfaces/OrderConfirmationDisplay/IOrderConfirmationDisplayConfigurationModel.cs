/*
 * Declares the model behind order confirmation display configuration: it is initialized from a
 * client interface, lists one terminals model per display, and updates which terminals are
 * claimable or auto-claimable for a given display.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Pos.Windows;

namespace Pos.Windows.Interfaces.OrderConfirmationDisplay
{
    public interface IOrderConfirmationDisplayConfigurationModel : INotifyPropertyChanged
    {
        bool IsInitialized { get; }

        List<IOrderConfirmationDisplayTerminalsModel> GetOrderConfirmationDisplayTerminalsModels();

        void Initialize(IClientInterface clientInterface);

        void UpdateOrderConfirmationDisplayClaimableTerminals(int orderConfirmationDisplayId, int terminalId, bool isClaimable);

        void UpdateOrderConfirmationDisplayAutoClaimableTerminal(int orderConfirmationDisplayId,
            int terminalId);
    }
}
