using System;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Kitchen.Interfaces.Models;

namespace Pos.Kitchen.Models
{
    public class DialogModel : ComputedBindableBase, IDialogModel
    {
#region Private Fields


        private string _displayText;
        private ILogger<IDialogModel> _logger;
        private string _timerText;
#endregion Private Fields


#region Public properties


        /// <summary>
        /// Text for Dialog
        /// </summary>
        public string DisplayText
        {
            get { return _displayText; }
            set
            {
                SetProperty(ref _displayText, value);
            }
        }

        /// <summary>
        /// True if Dispose has been called
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Text for Timer
        /// </summary>
        public string TimerText
        {
            get { return _timerText; }
            set
            {
                SetProperty(ref _timerText, value);
            }
        }

#endregion Public properties


#region Constructors


        /// <summary>
        /// Constructor
        /// </summary>
        public DialogModel(ILogger<IDialogModel> logger)
        {
            _logger = logger;
        }


#endregion Constructors


#region Dispose methods


        /// <summary>
        /// Handles cleanup logic for disposable objects
        /// </summary>
        /// <param name="isDisposing">True if the object is explicitly being disposed, False if called by the finalizer.</param>
        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // Both texts are cleared so bindings drop their content on disposal.
                DisplayText = null;
                TimerText = null;
            }
        }

        /// <summary>
        /// Explicitly disposes the object
        /// </summary>
        public void Dispose()
        {
            // A second Dispose is logged and throws instead of being ignored.
            if (IsDisposed)
            {
                _logger.LogError("DialogModel object has called disposed multiple times");
                throw new ObjectDisposedException("DialogModel");
            }

            Dispose(true);
            IsDisposed = true;
            
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }


#endregion Dispose methods


#region Methods


        /// <summary>
        /// Hide the Dialog
        /// </summary>
        public void HideDialog()
        {
            // Hiding sets empty text rather than null; null is left for disposal.
            DisplayText = string.Empty;
        }


#endregion Methods
    }
}
