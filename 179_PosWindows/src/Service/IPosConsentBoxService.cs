using System.Windows;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Consent box service provides functionalities to assist in showing a message to the user, and configure what the
    /// confirm and deny buttons will say.
    /// </summary>
    public interface IPosConsentBoxService
    {
        /// <summary>
        /// Displays a message box that has a message and that waits for the User to select a button. Configure what the confirm and deny
        /// buttons will be. Can specify the user verified own by scrolling to the bottom of the message (if enabled, on the POS action's behalf)
        /// </summary>
        /// <param name="message">A <see cref="T:System.String"></see> that specifies the text to display.</param>
        /// <param name="confirmLabelText">A <see cref="T:System.String"></see> that sets the text for the and confirm button.</param>
        /// <param name="denyLabelText">A <see cref="T:System.String"></see> that sets the text for the and confirm button.</param>
        /// <param name="displayButtonsOnScrollAtBottom"></param>
        /// <returns>
        /// A <see cref="T:System.Windows.MessageBoxResult"></see> value that specifies which message box button is clicked by
        ///     the User.
        /// </returns>
        MessageBoxResult Show(
            string message, 
            string confirmLabelText, 
            string denyLabelText,
            bool displayButtonsOnScrollAtBottom);
    }
}
