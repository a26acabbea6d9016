/*
 * Connects one button's tool tip model to bindable properties. Initialize subscribes to the model,
 * passes it the button's behavior and parameters, and sets IsVisible from the model's
 * IsCompatibleControl. From then on, ToolTipContent changes are copied into ToolTipText, and
 * IsCompatibleControl changes are re-raised as this object's own notification. Dispose
 * unsubscribes, disposes the model and drops it. Initialize must not run after Dispose, because
 * _model is then null.
 */
using System;
using System.ComponentModel;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Windows.Interfaces.Models;
using Pos.Windows.Interfaces.ViewModels;

namespace Pos.Register.ViewModels
{
    /// <summary>
    /// The tool tip of one user defined button: the text its tool tip model works out for the
    /// button's behavior (a claim order confirmation display button's claim status), shown while
    /// the model applies to the button.
    /// </summary>
    public class ButtonToolTipViewModel : ComputedBindableBase, IButtonToolTipViewModel
    {
        #region Fields

        private bool _isDisposed;
        private bool _isVisible;
        private readonly ILogger<IButtonToolTipViewModel> _logger;
        private IButtonToolTipModel _model;
        private object _toolTipText;

        #endregion

        #region Properties

        /// <summary>
        /// Reads false once Dispose has dropped the model.
        /// </summary>
        public bool IsCompatibleControl => _model != null && _model.IsCompatibleControl;

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        public object ToolTipText
        {
            get => _toolTipText;
            set => SetProperty(ref _toolTipText, value);
        }

        #endregion

        #region Constructors

        public ButtonToolTipViewModel(ILogger<IButtonToolTipViewModel> logger, IButtonToolTipModel model)
        {
            _logger = logger;
            _model = model;
        }

        #endregion

        #region Public functions

        public void Dispose()
        {
            // A second Dispose is an error rather than a no-op: it is logged and
            // ObjectDisposedException is thrown.
            if (_isDisposed)
            {
                _logger.LogError("Duplicate disposal of IButtonToolTipViewModel attempted.");
                throw new ObjectDisposedException(nameof(ButtonToolTipViewModel));
            }

            if (_model != null)
            {
                // The handler is removed before the model is disposed so that no notification
                // raised during disposal reaches this object.
                _model.PropertyChanged -= ModelOnPropertyChanged;
                _model.Dispose();
                _model = null;
            }

            _isDisposed = true;
            GC.SuppressFinalize(this);
        }

        public void Initialize(ButtonBehavior buttonType, string buttonParameters)
        {
            // Subscribed before the model is initialized: its initialization raises the first
            // ToolTipContent.
            _model.PropertyChanged -= ModelOnPropertyChanged;
            // The removal just before keeps a repeated Initialize from attaching the handler
            // twice.
            _model.PropertyChanged += ModelOnPropertyChanged;
            _model.Initialize(buttonType, buttonParameters);
            // IsVisible is set only here. A later change of the model's IsCompatibleControl raises
            // a notification for IsCompatibleControl but leaves IsVisible as it is.
            IsVisible = _model.IsCompatibleControl;
        }

        #endregion

        #region Private functions

        private void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, nameof(IButtonToolTipModel.ToolTipContent)))
            {
                ToolTipText = _model.ToolTipContent;
            }
            else if (string.Equals(e.PropertyName, nameof(IButtonToolTipModel.IsCompatibleControl)))
            {
                OnPropertyChanged(nameof(IsCompatibleControl));
            }
        }

        #endregion
    }
}
