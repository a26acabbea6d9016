/*
 * Code-behind for the order confirmation display settings panel, which keeps the terminal list's
 * scroll position and its scroll buttons in step with the view model. The view model comes from
 * the app's service provider and is attached as DataContext. When it is present, its property
 * changes are watched so that hiding the panel resets the list to the top. The up and down buttons
 * move the list five lines per click. Every scroll change recomputes whether each button should be
 * enabled and writes the result back to the view model.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Extensions.DependencyInjection;
using Pos.Windows.Interfaces.OrderConfirmationDisplay;

namespace Pos.Windows.Controls.OrderConfirmationDisplay
{
    /// <summary>
    /// Interaction logic for OrderConfirmationDisplayConfigurationView.xaml
    /// </summary>
    public partial class OrderConfirmationDisplayConfigurationView : UserControl
    {
        public OrderConfirmationDisplayConfigurationView()
        {
            this.InitializeComponent();

            // GetService returns null when no view model is registered, which the type check below
            // allows for.
            this.DataContext = PosApp.ServiceProvider.GetService<IOrderConfirmationDisplayConfigurationViewModel>();

            if (this.DataContext is IOrderConfirmationDisplayConfigurationViewModel viewModel)
            {
                viewModel.PropertyChanged += this.OcdConfigurationViewModelOnPropertyChanged;
            }
        }

        /// <summary>
        /// Rechecks DataContext because it may have been replaced or cleared after subscription.
        /// </summary>
        private void OcdConfigurationViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var viewModel = this.DataContext as IOrderConfirmationDisplayConfigurationViewModel;
            if (viewModel == null)
            {
                return;
            }

            // Resetting on hide means the list starts at the top the next time the panel is shown.
            if (string.Equals(e.PropertyName, nameof(IOrderConfirmationDisplayConfigurationViewModel.ShowOrderConfirmationDisplayConfiguration)) && viewModel.ShowOrderConfirmationDisplayConfiguration == false)
            {
                this.OrderConfirmationDisplayTerminalsScrollViewer.ScrollToTop();
            }
        }

        private void UpButtonOnClick(object sender, RoutedEventArgs e)
        {
            this.OrderConfirmationDisplayTerminalsScrollViewer.LineUp();
            this.OrderConfirmationDisplayTerminalsScrollViewer.LineUp();
            this.OrderConfirmationDisplayTerminalsScrollViewer.LineUp();
            this.OrderConfirmationDisplayTerminalsScrollViewer.LineUp();
            this.OrderConfirmationDisplayTerminalsScrollViewer.LineUp();
        }

        private void DownButtonOnClick(object sender, RoutedEventArgs e)
        {
            this.OrderConfirmationDisplayTerminalsScrollViewer.LineDown();
            this.OrderConfirmationDisplayTerminalsScrollViewer.LineDown();
            this.OrderConfirmationDisplayTerminalsScrollViewer.LineDown();
            this.OrderConfirmationDisplayTerminalsScrollViewer.LineDown();
            this.OrderConfirmationDisplayTerminalsScrollViewer.LineDown();
        }

        private void OrderConfirmationDisplayTerminalsScrollViewerOnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var viewModel = this.DataContext as IOrderConfirmationDisplayConfigurationViewModel;
            if (viewModel == null)
            {
                return;
            }

            // Up is enabled only when there is something to scroll and the list is not already at
            // the top.
            viewModel.IsScrollUpButtonEnabled = this.OrderConfirmationDisplayTerminalsScrollViewer.ScrollableHeight > 0 && this.OrderConfirmationDisplayTerminalsScrollViewer.VerticalOffset > 0;
            // Down is enabled while the bottom of the viewport is above the content's end.
            // Example: extent 500, viewport 200 and offset 300 give 500, which is not less than
            // 500, so down is disabled.
            viewModel.IsScrollDownButtonEnabled = this.OrderConfirmationDisplayTerminalsScrollViewer.ScrollableHeight > 0 && this.OrderConfirmationDisplayTerminalsScrollViewer.VerticalOffset + this.OrderConfirmationDisplayTerminalsScrollViewer.ViewportHeight < this.OrderConfirmationDisplayTerminalsScrollViewer.ExtentHeight;
        }

        private void OrderConfirmationDisplayConfigurationViewOnLoaded(object sender, RoutedEventArgs e)
        {
            // Starts at the top on load. The null-conditional check allows for the named element
            // not being available.
            this.OrderConfirmationDisplayTerminalsScrollViewer?.ScrollToTop();
        }
    }
}
