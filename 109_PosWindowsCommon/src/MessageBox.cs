using System.Windows;
using Pos.Windows.Enums;

namespace Pos.Windows.Common
{
    /// <summary>
    /// Shows the message in the register's own message box (PosClientMessageBox).
    /// </summary>
    public class MessageBox : IMessageBox
    {
        public MessageBoxResult Show(string message)
        {
            return PosClientMessageBox.Show(message);
        }

        public MessageBoxResult Show(string message, MessageBoxButtonType buttons)
        {
            return PosClientMessageBox.Show(message, buttons);
        }
    }
}
