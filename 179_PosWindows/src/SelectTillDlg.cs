/*
 * Builds a till-picking dialog entirely in code: a heading, one button per till in list order, and
 * a cancel button. Clicking a till button records that till's number and sets DialogResult to
 * true, which closes a dialog shown with ShowDialog. Cancel leaves the number at 0, so callers
 * read SelectedTillNumber only after a true result.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Pos.State;

namespace Pos.Windows
{
    /// <summary>
    /// Lets the employee pick one of several tills: one button per till, with its cash drawer's
    /// name and the cash the drawer should hold when asked for.
    /// </summary>
    public class SelectTillDlg : PosBaseWindow
    {
        /// <summary>
        /// The caller fills these in before constructing the dialog; Tills must not be null,
        /// because the constructor enumerates it.
        /// </summary>
        public class SelectTillDlgParameters
        {
            public bool DisplayCalculatedCash { get; set; }

            public bool DisplayCashDrawerName { get; set; }

            public List<Till> Tills { get; set; }

            public string Title { get; set; }
        }

        public SelectTillDlg(SelectTillDlgParameters parameters)
        {
            Title = parameters.Title;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            var panel = new StackPanel { Margin = new Thickness(10) };
            panel.Children.Add(new TextBlock { Text = parameters.Title, Margin = new Thickness(0, 0, 0, 10) });

            var clientInterface = PosWindowsClient.ClientInterface;
            foreach (var till in parameters.Tills)
            {
                var text = till.Number.ToString();
                // A till whose CashDrawerId is 0 gets neither the drawer name nor the cash amount.
                // For example, till 3 with drawer 7 named Front reads "3 - Front". Without a
                // client interface it reads "3 - ".
                if (parameters.DisplayCashDrawerName && till.CashDrawerId != 0)
                {
                    text += " - " + clientInterface?.CashDrawers.GetById(till.CashDrawerId)?.Name;
                }

                if (parameters.DisplayCalculatedCash && till.CashDrawerId != 0)
                {
                    var drawerState = clientInterface?.GetCashDrawerState(till.CashDrawerId);
                    // A missing client interface or drawer state shows as zero in the current
                    // culture's currency format.
                    text += " (" + (drawerState?.CashInDrawer ?? 0m).ToString("C") + ")";
                }

                // The number is read now, so the handler keeps the value the till had when the
                // dialog was built.
                var number = till.Number;
                var button = new Button { Content = text, Margin = new Thickness(0, 0, 0, 5), MinHeight = 40 };
                button.Click += (sender, e) =>
                {
                    SelectedTillNumber = number;
                    DialogResult = true;
                };
                panel.Children.Add(button);
            }

            // IsCancel lets Escape or this button close the dialog without setting
            // SelectedTillNumber.
            var cancel = new Button { Content = "Cancel", MinHeight = 40, IsCancel = true };
            panel.Children.Add(cancel);

            Content = panel;
        }

        /// <summary>
        /// The number of the till chosen; 0 until one is.
        /// </summary>
        public int SelectedTillNumber { get; private set; }
    }
}
