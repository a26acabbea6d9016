using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

namespace Syrator.Windows
{
    /// <summary>
    /// Window base that raises PropertyChanged for bindings and runs work on its dispatcher thread.
    /// </summary>
    public class BaseWindow : Window, INotifyPropertyChanged
    {
        // Event used by OnPropertyChanged()
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Blocks the caller until dlg has run at Background priority. DynamicInvoke passes no
        /// arguments, so dlg must take none.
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
