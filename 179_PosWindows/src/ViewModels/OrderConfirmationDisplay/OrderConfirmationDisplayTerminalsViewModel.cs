/*
 * Shows one order confirmation display as a name, one row view model per eligible terminal, and a
 * release view model. SetModels copies the id and name from the model, passes the whole model to
 * the release view model, and then rebuilds the row collection. Each row view model is resolved
 * from the service provider and given its terminal model. The existing ObservableCollection is
 * cleared and refilled rather than replaced, so views bound to it stay attached.
 */
using System;
using System.Collections.ObjectModel;
using Microsoft.Extensions.DependencyInjection;
using Pos.Common.Mvvm.Base;
using Pos.Windows.Interfaces.OrderConfirmationDisplay;

namespace Pos.Windows.ViewModels.OrderConfirmationDisplay
{
    /// <summary>
    /// One order confirmation display on the configuration screen: its name, a row for each
    /// terminal eligible to claim it (from the services that created this view model) and its
    /// release.
    /// </summary>
    public class OrderConfirmationDisplayTerminalsViewModel : ComputedBindableBase, IOrderConfirmationDisplayTerminalsViewModel
    {
        private string _orderConfirmationDisplayName;
        /// <summary>
        /// Starts empty so a view can bind to it before SetModels runs.
        /// </summary>
        private ObservableCollection<IOrderConfirmationDisplayTerminalViewModel> _terminalViewModels = new ObservableCollection<IOrderConfirmationDisplayTerminalViewModel>();
        private ReleaseOrderConfirmationDisplayTerminalViewModel _releaseViewModel;
        private readonly IServiceProvider _serviceProvider;

        public int OrderConfirmationDisplayId { get; private set; }

        public string OrderConfirmationDisplayName
        {
            get { return _orderConfirmationDisplayName; }
            set { SetProperty(ref _orderConfirmationDisplayName, value, nameof(OrderConfirmationDisplayName)); }
        }

        public ObservableCollection<IOrderConfirmationDisplayTerminalViewModel> OrderConfirmationDisplayTerminalViewModels
        {
            get { return _terminalViewModels; }
            set { SetProperty(ref _terminalViewModels, value, nameof(OrderConfirmationDisplayTerminalViewModels)); }
        }

        public ReleaseOrderConfirmationDisplayTerminalViewModel ReleaseOrderConfirmationDisplayTerminalViewModel
        {
            get { return _releaseViewModel; }
            set { SetProperty(ref _releaseViewModel, value, nameof(ReleaseOrderConfirmationDisplayTerminalViewModel)); }
        }

        public OrderConfirmationDisplayTerminalsViewModel(IServiceProvider serviceProvider, ReleaseOrderConfirmationDisplayTerminalViewModel releaseViewModel)
        {
            _serviceProvider = serviceProvider;
            // Assigned to the field directly, so no change notification is raised during
            // construction.
            _releaseViewModel = releaseViewModel;
        }

        /// <summary>
        /// A null model leaves every property unchanged.
        /// </summary>
        public void SetModels(IOrderConfirmationDisplayTerminalsModel model)
        {
            if (model == null)
            {
                return;
            }

            OrderConfirmationDisplayId = model.OrderConfirmationDisplayId;
            OrderConfirmationDisplayName = model.OrderConfirmationDisplayName;
            // The release view model receives the same model before the rows are rebuilt.
            ReleaseOrderConfirmationDisplayTerminalViewModel.SetModel(model);
            // Cleared first, so calling SetModels again replaces the rows instead of appending to
            // them.
            OrderConfirmationDisplayTerminalViewModels.Clear();
            foreach (var terminalModel in model.OrderConfirmationDisplayTerminalModels)
            {
                // GetRequiredService throws when no row view model is registered for the
                // interface.
                var terminalViewModel = _serviceProvider.GetRequiredService<IOrderConfirmationDisplayTerminalViewModel>();
                terminalViewModel.SetModel(terminalModel);
                OrderConfirmationDisplayTerminalViewModels.Add(terminalViewModel);
            }
        }
    }
}
