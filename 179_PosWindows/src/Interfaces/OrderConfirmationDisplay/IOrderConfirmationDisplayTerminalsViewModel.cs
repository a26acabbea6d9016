/*
 * Declares the view model for one order confirmation display: its id and name, a collection of
 * terminal view models, a release view model, and SetModels to attach the terminals model.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Pos.Windows.ViewModels.OrderConfirmationDisplay;

namespace Pos.Windows.Interfaces.OrderConfirmationDisplay
{
    public interface IOrderConfirmationDisplayTerminalsViewModel : INotifyPropertyChanged
    {
        int OrderConfirmationDisplayId { get; }
        string OrderConfirmationDisplayName { get; set; }

        ObservableCollection<IOrderConfirmationDisplayTerminalViewModel> OrderConfirmationDisplayTerminalViewModels { get; set; }

        ReleaseOrderConfirmationDisplayTerminalViewModel ReleaseOrderConfirmationDisplayTerminalViewModel { get; set; }

        void SetModels(IOrderConfirmationDisplayTerminalsModel model);
    }
}
