/*
 * Wraps the static PosClientMessageBox in an injectable service. Each overload forwards its
 * arguments unchanged to the matching static overload and returns that result. The overloads
 * differ by an optional owner window, button set, icon, font size and caption overrides. Timeout
 * defaults to 0 in every overload, and the static box decides what that value means.
 */
using System.Collections.Generic;
using System.Windows;
using Pos.Windows.Enums;

namespace Pos.Windows.Service
{
    public class PosMessageBoxService : IPosMessageBoxService
    {
        /// <summary>
        /// The call goes to a static member, so it is not tied to this service instance.
        /// </summary>
        public void SetRegisterInitializationFlag(bool flag)
        {
            PosClientMessageBox.SetRegisterInitializationFlag(flag);
        }

        public MessageBoxResult Show(string message, int timeout = 0)
        {
            return PosClientMessageBox.Show(message, timeout);
        }

        public MessageBoxResult Show(string message, MessageBoxIconType icon, int timeout = 0)
        {
            return PosClientMessageBox.Show(message, icon, timeout);
        }

        public MessageBoxResult Show(string message, MessageBoxButtonType buttons, MessageBoxIconType icon, int timeout = 0)
        {
            return PosClientMessageBox.Show(message, buttons, icon, timeout);
        }

        /// <summary>
        /// When captionOverrides is not supplied, null is passed on as is.
        /// </summary>
        public MessageBoxResult Show(string message, MessageBoxButtonType buttons, List<string> captionOverrides = null, int timeout = 0)
        {
            return PosClientMessageBox.Show(message, buttons, captionOverrides, timeout);
        }

        public MessageBoxResult Show(string message, MessageBoxButtonType buttons, MessageBoxIconType icon, double fontSize, List<string> captionOverrides = null, int timeout = 0)
        {
            return PosClientMessageBox.Show(message, buttons, icon, fontSize, captionOverrides, timeout);
        }

        /// <summary>
        /// The owner overloads hand the window straight through to the static box alongside the
        /// message.
        /// </summary>
        public MessageBoxResult Show(PosBaseWindow owner, string message, int timeout = 0)
        {
            return PosClientMessageBox.Show(owner, message, timeout);
        }

        public MessageBoxResult Show(PosBaseWindow owner, string message, MessageBoxButtonType buttons, int timeout = 0)
        {
            return PosClientMessageBox.Show(owner, message, buttons, timeout);
        }

        public MessageBoxResult Show(PosBaseWindow owner, string message, MessageBoxButtonType buttons, MessageBoxIconType icon, int timeout = 0)
        {
            return PosClientMessageBox.Show(owner, message, buttons, icon, timeout);
        }

        /// <summary>
        /// This is the fullest overload, and the others mirror subsets of its parameters.
        /// </summary>
        public MessageBoxResult Show(PosBaseWindow owner, string message, MessageBoxButtonType buttons, MessageBoxIconType icon, double fontSize, List<string> captionOverrides = null, int timeout = 0)
        {
            return PosClientMessageBox.Show(owner, message, buttons, icon, fontSize, captionOverrides, timeout);
        }
    }
}
