using System.Windows;
using System.Windows.Controls;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.ViewModels;

namespace Pos.Kitchen.DataTemplateSelector
{
    /// <summary>
    /// DataTemplateSelector for selecting bumpbar templates based on the view type.
    /// </summary>
    public class BumpBarDataTemplateSelector : System.Windows.Controls.DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets item mode toolbar template.
        /// </summary>
        public System.Windows.DataTemplate ItemModeNormalToolbarTemplate { get; set; }

        /// <summary>
        /// Gets or sets order mode toolbar template.
        /// </summary>
        public System.Windows.DataTemplate OrderModeNormalToolbarTemplate { get; set; }

        /// <summary>
        /// Gets or sets order mode split screen toolbar template.
        /// </summary>
        public System.Windows.DataTemplate OrderModeSplitScreenToolbarTemplate { get; set; }

        /// <summary>
        /// Returns the correct template depending on the view type.
        /// </summary>
        /// <param name="item">The data object for which to select the template.</param>
        /// <param name="container">the Data-bound object.</param>
        /// <returns>Returns the selected toolbar.</returns>
        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            // Any item that is not an IBumpBarViewModel, including null, gets no toolbar template
            // from this selector.
            if (item is IBumpBarViewModel viewModel)
            {
                // ViewType values other than Order and Item leave the switch and end at the null
                // return below.
                switch (viewModel.ViewType)
                {
                    case DisplayViewType.Order:
                        {
                            // Only an exact true picks the split-screen toolbar; false, or null if
                            // the flag is nullable, gives the normal order toolbar.
                            return viewModel.IsSplitScreenEnabled == true ? this.OrderModeSplitScreenToolbarTemplate : this.OrderModeNormalToolbarTemplate;
                        }

                    case DisplayViewType.Item:
                        {
                            // Item mode has a single toolbar, so IsSplitScreenEnabled is not read
                            // here.
                            return this.ItemModeNormalToolbarTemplate;
                        }
                }
            }

            // Null means this selector chose no template, and WPF applies its own default
            // presentation.
            return null;
        }
    }
}
