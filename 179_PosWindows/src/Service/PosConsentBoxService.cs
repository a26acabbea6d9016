using System.Windows;
using Pos.Windows.Enums;
using Pos.Windows.Interfaces;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Thin wrapper over the static consent box so callers can depend on an interface.
    /// </summary>
    public class PosConsentBoxService : IPosConsentBoxService
    {
        /// <summary>
        /// The buttons can be held back until the message is scrolled to the bottom.
        /// </summary>
        public MessageBoxResult Show(string message, string confirmLabelText, string denyLabelText, bool displayButtonsOnScrollAtBottom)
        {
            return PosClientConsentBox.Show(message, confirmLabelText, denyLabelText, displayButtonsOnScrollAtBottom);
        }
    }
}
