/*
 * Base class for WPF user controls that raises PropertyChanged for data binding, finds the Window
 * hosting the control, and runs delegates on the control's dispatcher thread.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Syrator.Windows
{
    public class BaseUserControl : UserControl, INotifyPropertyChanged
    {
        // Event used by OnPropertyChanged()
        public event PropertyChangedEventHandler PropertyChanged;

        public Window Window
        {
            get
            {
                return Utility.GetTopParent(this);
            }
        }

        /// <summary>
        /// Blocks the caller until dlg has run on the dispatcher thread at Background priority; dlg
        /// is called with no arguments, so it must take none.
        /// </summary>
        public void Invoke(Delegate dlg)
        {
            Dispatcher.Invoke(DispatcherPriority.Background, new DispatcherOperationCallback(delegate
            {
                dlg.DynamicInvoke();

                return null;
            }), null);
        }

        protected void OnPropertyChanged(string name)
        {
            // is there anyone listening to the event?
            if (PropertyChanged != null)
            {
                // the event and send it out
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
