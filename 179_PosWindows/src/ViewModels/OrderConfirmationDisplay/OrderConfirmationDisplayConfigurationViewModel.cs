/*
 * Shows the order confirmation display setup screen. When
 * ShowOrderConfirmationDisplayConfiguration turns true, it asks the configuration model for its
 * terminal models and wraps each one in a terminal view model resolved from
 * PosApp.ServiceProvider. Those view models fill the observable collection the view binds to. The
 * back command sets the flag to false, which hides the screen without rebuilding the list. The
 * list is cleared and rebuilt on each transition to true, so it matches the model at the moment
 * the screen opens.
 */
using System.Collections.ObjectModel;
using Syrator.Windows;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Common.Mvvm.Commands;
using Pos.Windows.Interfaces.OrderConfirmationDisplay;

namespace Pos.Windows.ViewModels.OrderConfirmationDisplay
{
    public class OrderConfirmationDisplayConfigurationViewModel : ComputedBindableBase, IOrderConfirmationDisplayConfigurationViewModel
    {
        private DelegateCommand _backButtonDelegateCommand;
        private bool _isScrollDownButtonEnabled;
        private bool _isScrollUpButtonEnabled;
        private readonly ILogger<IOrderConfirmationDisplayConfigurationViewModel> _logger;
        private IOrderConfirmationDisplayConfigurationModel _ocdConfigurationModel;
        private ObservableCollection<IOrderConfirmationDisplayTerminalsViewModel> _ocdTerminalsViewModels;
        private bool _showOrderConfirmationDisplayConfiguration;

        public DelegateCommand BackButtonDelegateCommand
        {
            get
            {
                // Created on first read and then reused, so bindings always receive the same
                // command instance.
                return _backButtonDelegateCommand ?? (_backButtonDelegateCommand = new DelegateCommand(BackButtonExecuted));
            }
        }

        /// <summary>
        /// Both scroll flags are only stored and announced here; nothing in this class sets them.
        /// </summary>
        public bool IsScrollDownButtonEnabled
        {
            get { return _isScrollDownButtonEnabled; }
            set { SetProperty(ref _isScrollDownButtonEnabled, value, nameof(IsScrollDownButtonEnabled)); }
        }

        public bool IsScrollUpButtonEnabled
        {
            get { return _isScrollUpButtonEnabled; }
            set { SetProperty(ref _isScrollUpButtonEnabled, value, nameof(IsScrollUpButtonEnabled)); }
        }

        public IOrderConfirmationDisplayConfigurationModel OrderConfirmationDisplayConfigurationModel
        {
            get { return _ocdConfigurationModel; }
            set { SetProperty(ref _ocdConfigurationModel, value, nameof(OrderConfirmationDisplayConfigurationModel)); }
        }

        public ObservableCollection<IOrderConfirmationDisplayTerminalsViewModel> OrderConfirmationDisplayTerminalsViewModels
        {
            get { return _ocdTerminalsViewModels; }
            set { SetProperty(ref _ocdTerminalsViewModels, value, nameof(OrderConfirmationDisplayTerminalsViewModels)); }
        }

        public bool ShowOrderConfirmationDisplayConfiguration
        {
            get { return _showOrderConfirmationDisplayConfiguration; }
            set
            {
                // The rebuild runs only when SetProperty reports a change and the new value is
                // true; setting true while already true, or setting false, leaves the list
                // untouched.
                if (SetProperty(ref _showOrderConfirmationDisplayConfiguration, value, nameof(ShowOrderConfirmationDisplayConfiguration)) &&
                    ShowOrderConfirmationDisplayConfiguration)
                {
                    UpdateOrderConfirmationDisplayConfiguration();
                }
            }
        }

        public OrderConfirmationDisplayConfigurationViewModel(ILogger<IOrderConfirmationDisplayConfigurationViewModel> logger,
            IOrderConfirmationDisplayConfigurationModel orderConfirmationDisplayConfigurationModel)
        {
            _logger = logger;
            // Assigned to the field rather than the property, so no change notification fires
            // during construction.
            _ocdConfigurationModel = orderConfirmationDisplayConfigurationModel;
            // Starts as an empty collection so UpdateOrderConfirmationDisplayConfiguration can
            // always call Clear on it.
            OrderConfirmationDisplayTerminalsViewModels = new ObservableCollection<IOrderConfirmationDisplayTerminalsViewModel>();
        }

        private void BackButtonExecuted()
        {
            ShowOrderConfirmationDisplayConfiguration = false;
        }

        public void UpdateOrderConfirmationDisplayConfiguration()
        {
            // Clearing first means a null or empty result leaves an empty list rather than stale
            // terminals.
            OrderConfirmationDisplayTerminalsViewModels.Clear();

            var orderConfirmationDisplayTerminalsModels = _ocdConfigurationModel.GetOrderConfirmationDisplayTerminalsModels();

            if (orderConfirmationDisplayTerminalsModels == null || orderConfirmationDisplayTerminalsModels.Count == 0)
            {
                return;
            }

            foreach (var terminalViewModel in orderConfirmationDisplayTerminalsModels)
            {
                // Each terminal model gets a view model from the service provider, which receives
                // the model through SetModels and is then added in the models' order.
                var terminalsViewModel =
                    PosApp.ServiceProvider.GetService<IOrderConfirmationDisplayTerminalsViewModel>();
                terminalsViewModel.SetModels(terminalViewModel);
                OrderConfirmationDisplayTerminalsViewModels.Add(terminalsViewModel);
            }
        }
    }
}
