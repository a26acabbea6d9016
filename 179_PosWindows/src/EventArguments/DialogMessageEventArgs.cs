/*
 * Event data carrying one dialog message string, settable after construction.
 */
using System;

namespace Pos.Windows.EventArguments
{
    public class DialogMessageEventArgs : EventArgs
    {
        public string DialogMessage { get; set; }

        public DialogMessageEventArgs(string dialogMessage)
        {
            DialogMessage = dialogMessage;
        }
    }
}
