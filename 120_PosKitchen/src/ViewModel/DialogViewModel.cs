/*
 * Drives a status dialog whose visibility follows its text: non-blank DisplayText shows it, and
 * null or blank text hides it. The text starts as a startup message from the resources and is then
 * copied from the dialog model on each DisplayText change. Cancel only hides the dialog and leaves
 * the text, so the next different text shows it again. Disposal unhooks and disposes the model and
 * resets all displayed state.
 */
using System;
using System.ComponentModel;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Common.Mvvm.Commands;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;


namespace Pos.Kitchen.ViewModel
{
    /// <inheritdoc cref="IDialogViewModel" />
    public class DialogViewModel : ComputedBindableBase, IDialogViewModel
    {
        private DelegateCommand _cancelCommand;
        private string _displayText;
        private readonly ILogger<IDialogViewModel> _logger;
        private IDialogModel _model;
        private bool _show;
        private bool _showCancelButton;
        private bool _showTimerText;
        private string _timerText;

        /// <inheritdoc cref="IDialogViewModel.CancelCommand" />
        public DelegateCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(CancelExecuted));

        /// <inheritdoc cref="IDialogViewModel.DisplayText" />
        public string DisplayText
        {
            get => _displayText;
            set
            {
                // Show is recomputed only when SetProperty returns true, so reassigning the same
                // text after Cancel leaves the dialog hidden.
                if (SetProperty(ref _displayText, value))
                {
                    // Whitespace-only text counts as blank, e.g. "  " hides the dialog.
                    Show = !string.IsNullOrWhiteSpace(_displayText);
                }
            }
        }

        /// <inheritdoc cref="IDialogViewModel.IsDisposed" />
        public bool IsDisposed { get; private set; }

        /// <inheritdoc cref="IDialogViewModel.Show" />
        public bool Show { get => _show; set => SetProperty(ref _show, value); }

        /// <inheritdoc cref="IDialogViewModel.ShowCancelButton" />
        public bool ShowCancelButton { get => _showCancelButton; set => SetProperty(ref _showCancelButton, value); }

        /// <inheritdoc cref="IDialogViewModel.ShowTimerText" />
        public bool ShowTimerText { get => _showTimerText; set => SetProperty(ref _showTimerText, value); }

        /// <inheritdoc cref="IDialogViewModel.TimerText" />
        public string TimerText { get => _timerText; set => SetProperty(ref _timerText, value); }

        /// <inheritdoc cref="IDialogViewModel.Ctor" />
        public DialogViewModel(ILogger<IDialogViewModel> logger, IDialogModel model)
        {
            _logger = logger;
            _model = model;
            // Assigned through the property so Show is derived from the startup text from the
            // start.
            DisplayText = Pos.Kitchen.Resources.Messages.Starting;

            _model.PropertyChanged += DialogModelOnPropertyChanged;
        }

        private void CancelExecuted()
        {
            // The text is kept, so only a different DisplayText shows the dialog again.
            Show = false;
        }

        private void DialogModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Equals(e.PropertyName, nameof(_model.DisplayText)))
            {
                DisplayText = _model.DisplayText;
                _logger.LogInformation($"Kitchen-Dialog: DisplayText : \"{DisplayText}\"");
            }
        }

        /// <inheritdoc cref="IDialogViewModel.Dispose(bool)" />
        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (_model != null)
                {
                    // The handler is removed before the model is disposed, and the model is
                    // disposed only if it is not already.
                    _model.PropertyChanged -= DialogModelOnPropertyChanged;
                    if (!_model.IsDisposed)
                    {
                        _model.Dispose();
                    }
                    _model = null;
                }

                // Clearing DisplayText also hides the dialog through its setter; Show is still set
                // false explicitly below.
                DisplayText = null;
                TimerText = null;
                ShowTimerText = false;
                ShowCancelButton = false;
                Show = false;
            }
        }

        /// <inheritdoc cref="IDialogViewModel.Dispose()" />
        public void Dispose()
        {
            // A second call logs an error and throws ObjectDisposedException.
            if (IsDisposed)
            {
                _logger.LogError($"Kitchen-Dialog: DialogViewModel object has called disposed multiple times");
                throw new ObjectDisposedException(nameof(DialogViewModel));
            }

            Dispose(true);
            IsDisposed = true;

            GC.SuppressFinalize(this);
            _logger.LogDebug($"Kitchen-Dialog: DialogViewModel object has been disposed.");
        }
    }
}
