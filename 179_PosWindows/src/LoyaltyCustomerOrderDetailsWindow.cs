using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Pos.Historical;

namespace Pos.Windows
{
    /// <summary>
    /// Details of one order of a loyalty customer's history: its items (gift cards left out, as
    /// in the purchase history) with their prices, and a Close button.
    /// </summary>
    public class LoyaltyCustomerOrderDetailsWindow : PosBaseWindow
    {
        public LoyaltyCustomerOrderDetailsWindow(HistoricalOrder order)
        {
            Title = order.Name;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;

            var items = new ListBox { MinWidth = 400, MaxHeight = 500, Margin = new Thickness(10) };
            foreach (var item in order.Items.OfType<HistoricalItem>())
            {
                items.Items.Add($"{item.Description}\t{item.Price:C}");
            }

            var close = new Button { Content = "Close", MinWidth = 100, MinHeight = 50, Margin = new Thickness(10), HorizontalAlignment = HorizontalAlignment.Center };
            close.Click += (s, e) => Close();

            var content = new StackPanel();
            content.Children.Add(items);
            content.Children.Add(close);
            Content = content;
        }
    }
}
