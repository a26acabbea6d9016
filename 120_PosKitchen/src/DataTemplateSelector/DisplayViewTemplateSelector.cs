using System.Windows;
using System.Windows.Controls;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.ViewModels;

namespace Pos.Kitchen.DataTemplateSelector
{
    /// <summary>
    /// DataTemplateSelector for selecting main view presenters based on the view type.
    /// </summary>
    public class DisplayViewTemplateSelector : System.Windows.Controls.DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets lineitem display view data template.
        /// </summary>
        public System.Windows.DataTemplate LineItemDataTemplate { get; set; }

        /// <summary>
        /// Gets or sets order cards display view data template.
        /// </summary>
        public System.Windows.DataTemplate OrderCardDataTemplate { get; set; }

        /// <summary>
        /// Returns the correct template depending on the view type.
        /// </summary>
        /// <param name="item">The data object for which to select the template.</param>
        /// <param name="container">the Data-bound object.</param>
        /// <returns>Returns the selected display view template.</returns>
        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            // Items that are not an IDisplayViewModel, including null, fall through to the null
            // return.
            if (item is IDisplayViewModel viewModel)
            {
                // The split-screen flag plays no part here; only ViewType picks the main view.
                switch (viewModel.ViewType)
                {
                    case DisplayViewType.Order:
                        {
                            // Each case returns whatever the property holds, so an unset template
                            // property also yields null.
                            return this.OrderCardDataTemplate;
                        }

                    case DisplayViewType.Item:
                        {
                            return this.LineItemDataTemplate;
                        }
                }
            }

            // Reached for other item types and for any ViewType besides Order and Item.
            return null;
        }
    }
}
