/*
 * Declares the view model for the order confirmation display configuration screen: a back command,
 * enabled states for the scroll buttons, a flag for showing the screen, the configuration model,
 * and a collection of per-display terminal view models refreshed by an update method.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Pos.Common.Mvvm.Commands;

namespace Pos.Windows.Interfaces.OrderConfirmationDisplay
{
    public interface IOrderConfirmationDisplayConfigurationViewModel : INotifyPropertyChanged
    {
        DelegateCommand BackButtonDelegateCommand { get; }

        bool IsScrollDownButtonEnabled { get; set; }

        bool IsScrollUpButtonEnabled { get; set; }

        IOrderConfirmationDisplayConfigurationModel OrderConfirmationDisplayConfigurationModel { get; set; }

        ObservableCollection<IOrderConfirmationDisplayTerminalsViewModel> OrderConfirmationDisplayTerminalsViewModels { get; set; }

        bool ShowOrderConfirmationDisplayConfiguration { get; set; }

        void UpdateOrderConfirmationDisplayConfiguration();
    }
}
