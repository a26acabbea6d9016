using System.Collections.Generic;
using System.Windows;
using Pos.Windows.Enums;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Defines application POS message box service.
    /// </summary>
    public interface IPosMessageBoxService
    {
        /// <summary>
        /// Sets the omit flag.
        /// </summary>
        /// <param name="flag">The flag for either omitting or showing the POS message box.</param>
        void SetRegisterInitializationFlag(bool flag);
        /// <summary>
        /// Shows the specified message box.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="timeout">The timeout in seconds. If zero, no timeout.</param>
        /// <returns>Result of the message box (OK, Cancel, etc.)</returns>
        MessageBoxResult Show(string message, int timeout = 0);

        /// <summary>
        /// Shows the specified message box.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="timeout">The timeout in seconds. If zero, no timeout.</param>
        /// <returns>
        /// Result of the message box (OK, Cancel, etc.)
        /// </returns>
        MessageBoxResult Show(string message, MessageBoxIconType icon, int timeout = 0);

        /// <summary>
        /// Shows the specified message box.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="timeout">The timeout in seconds. If zero, no timeout.</param>
        /// <returns>Result of the message box (OK, Cancel, etc.)</returns>
        MessageBoxResult Show(string message, MessageBoxButtonType buttons, MessageBoxIconType icon, int timeout = 0);

        /// <summary>
        /// Shows the specified message box.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="captionOverrides">The captions for the buttons.</param>
        /// <param name="timeout">The timeout in seconds. If zero, no timeout.</param>
        /// <returns>Result of the message box (OK, Cancel, etc.)</returns>
        MessageBoxResult Show(string message, MessageBoxButtonType buttons,
            List<string> captionOverrides = null, int timeout = 0);

        /// <summary>
        /// Shows the specified message box.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="fontSize">The font size for the message.</param>
        /// <param name="captionOverrides">The captions for the buttons.</param>
        /// <param name="timeout">The timeout in seconds. If zero, no timeout.</param>
        /// <returns>
        /// Result of the message box (OK, Cancel, etc.)
        /// </returns>
        MessageBoxResult Show(string message, MessageBoxButtonType buttons, MessageBoxIconType icon,
            double fontSize, List<string> captionOverrides = null, int timeout = 0);

        /// <summary>
        /// Shows the specified message box.
        /// </summary>
        /// <param name="owner">The owning window.</param>
        /// <param name="message">The message.</param>
        /// <param name="timeout">The timeout in seconds. If zero, no timeout.</param>
        /// <returns>Result of the message box (OK, Cancel, etc.)</returns>
        MessageBoxResult Show(PosBaseWindow owner, string message, int timeout = 0);

        /// <summary>
        /// Shows the specified message box.
        /// </summary>
        /// <param name="owner">The owning window.</param>
        /// <param name="message">The message.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="timeout">The timeout in seconds. If zero, no timeout.</param>
        /// <returns>Result of the message box (OK, Cancel, etc.)</returns>
        MessageBoxResult Show(PosBaseWindow owner, string message, MessageBoxButtonType buttons,
            int timeout = 0);

        /// <summary>
        /// Shows the specified message box.
        /// </summary>
        /// <param name="owner">The owning window.</param>
        /// <param name="message">The message.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="timeout">The timeout in seconds. If zero, no timeout.</param>
        /// <returns>Result of the message box (OK, Cancel, etc.)</returns>
        MessageBoxResult Show(PosBaseWindow owner, string message, MessageBoxButtonType buttons,
            MessageBoxIconType icon, int timeout = 0);

        /// <summary>
        /// Shows the specified message box.
        /// </summary>
        /// <param name="owner">The owning window.</param>
        /// <param name="message">The message.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="fontSize">The font size for the message.</param>
        /// <param name="captionOverrides">The captions for the buttons.</param>
        /// <param name="timeout">The timeout in seconds. If zero, no timeout.</param>
        /// <returns>Result of the message box (OK, Cancel, etc.)</returns>
        MessageBoxResult Show(PosBaseWindow owner, string message, MessageBoxButtonType buttons,
            MessageBoxIconType icon, double fontSize, List<string> captionOverrides = null, int timeout = 0);
    }
}
