using System.Windows;
using Pos.Windows.Enums;

namespace Pos.Windows.Common
{
    /// <summary>
    /// The register's message box as the plug-ins take it, so a test can hand in its own.
    /// </summary>
    public interface IMessageBox
    {
        MessageBoxResult Show(string message);

        MessageBoxResult Show(string message, MessageBoxButtonType buttons);
    }
}
