using System.Windows;
using System.Windows.Controls;

namespace Pos.Windows
{
    /// <summary>
    /// Prompt shown while a compulsory cash drawer is open: it tells the user to close the
    /// drawer and stays until the caller closes it.
    /// </summary>
    public class CloseDrawerWindow : PosBaseWindow
    {
        private readonly TextBlock _messageText = new TextBlock
        {
            Margin = new Thickness(20),
            FontSize = 24,
            TextWrapping = TextWrapping.Wrap,
            TextAlignment = TextAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center
        };

        public CloseDrawerWindow()
        {
            Content = _messageText;
            Width = 500;
            Height = 250;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        public string Message
        {
            get { return _messageText.Text; }
            set { _messageText.Text = value; }
        }
    }
}
