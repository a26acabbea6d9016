/*
 * Base view model for modal dialogs: the OK and Cancel commands run the OnClosing hook and then
 * close the attached window by setting its DialogResult through the dispatcher. WasCanceled starts
 * true, and only the OK path clears it, so a dialog closed any other way reads as canceled. The
 * window can be assigned only once, and OnWindowSet then lets subclasses react. CloseWindow does
 * nothing until a window is assigned.
 */
using System;
using Pos.Common.Mvvm.Base;
using Pos.Common.Mvvm.Commands;
using Pos.Common.Mvvm.Dispatcher;

namespace Pos.Windows.ViewModels
{
    public class DialogViewModel : ComputedBindableBase
    {
        private DelegateCommand _cancelCommand;
        private DelegateCommand _okCommand;

        public DialogViewModel()
        {
            // Defaults to canceled, so a close through any route other than OKCommand reports
            // cancellation.
            WasCanceled = true;
        }

        public DelegateCommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new DelegateCommand(
                    OnExecuteCancelCommand, CanExecuteCancelCommand));
            }
        }

        public DelegateCommand OKCommand
        {
            get
            {
                return _okCommand ?? (_okCommand = new DelegateCommand(
                    OnExecuteOkCommand, CanExecuteOkCommand));
            }
        }

        public bool WasCanceled { get; protected set; }

        public bool IsClosing { get; protected set; }

        public PosBaseWindow Window
        {
            get => _window;
            set
            {
                if (value == null || _window != null)
                {
                    throw new InvalidOperationException("Window can only be set once and cannot be null.");
                }

                _window = value;
                OnWindowSet();
            }
        }

        private bool CanExecuteCancelCommand(object state)
        {
            return true;
        }

        protected virtual bool CanExecuteOkCommand(object state)
        {
            return true;
        }

        protected void CloseWindow(bool dialogResult)
        {
            // IsClosing blocks a second OK or Cancel from setting DialogResult again once closing
            // has begun. Nothing here ever resets it.
            if (Window != null && !IsClosing)
            {
                IsClosing = true;

                // Goes through DispatcherService because DialogResult belongs to the window's
                // dispatcher thread.
                DispatcherService.Invoke(() => Window.DialogResult = dialogResult);
            }
        }

        protected virtual void OnClosing()
        {

        }

        protected virtual void OnExecuteCancelCommand(object state)
        {
            OnClosing();
            CloseWindow(false);
        }

        protected virtual void OnExecuteOkCommand(object state)
        {
            // Cleared before OnClosing, so overrides of the hook already see the dialog as
            // accepted.
            WasCanceled = false;
            OnClosing();
            CloseWindow(true);
        }

        protected virtual void OnWindowSet()
        {
        }

        protected void RaiseCanExecuteOkCommandChanged()
        {
            // BeginInvoke queues the CanExecute re-query on the dispatcher instead of running it
            // inside the caller.
            DispatcherService.BeginInvoke(OKCommand.RaiseCanExecutedChanged);
        }

        private PosBaseWindow _window;
    }
}
