using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Pos.Windows.Controls.VehicleIdPanel
{
    /// <summary>
    /// One column of the vehicle id panel: the quick-name buttons of its container view model
    /// (IVehicleIdContainerViewModel, the data context), one toggle button each, bound to the
    /// button's name and selection.
    /// </summary>
    public class VehicleIdContainerView : UserControl
    {
        public VehicleIdContainerView()
        {
            var button = new FrameworkElementFactory(typeof(ToggleButton));
            button.SetBinding(ContentControl.ContentProperty, new Binding("Name"));
            button.SetBinding(ToggleButton.IsCheckedProperty, new Binding("Selected") { Mode = BindingMode.TwoWay });
            button.SetValue(FrameworkElement.MinHeightProperty, 60.0);
            button.SetValue(FrameworkElement.MarginProperty, new Thickness(5));

            var items = new ItemsControl { ItemTemplate = new DataTemplate { VisualTree = button } };
            items.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("QuickNameButtonViewModels"));
            Content = new ScrollViewer { VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Content = items };
        }
    }
}
