/*
 * Supplies tooltip content for a layout button whose behavior is claiming an order confirmation
 * display. Initialize decides whether the button qualifies, parses its XML parameters and starts
 * the injected display model. The display model then raises PropertyChanged for UpdateToolTip, and
 * the handler pulls the current message into ToolTipContent for binding. Dispose detaches the
 * handler and disposes the display model, so this class treats that model as its own.
 */
using System;
using System.ComponentModel;
using Syrator.Foundation.Extensions;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Settings.Layout.Buttons.Parameters;
using Pos.Windows.Interfaces.Models;
namespace Pos.Register.Models
{
    /// <summary>
    /// Handles updating the tooltip message for a button.
    /// </summary>
    public class ButtonToolTipModel : ComputedBindableBase, IButtonToolTipModel
    {
        #region Fields

        private string _buttonParameters;
        private ButtonBehavior _buttonType;
        /// <summary>
        /// Set to true only by Initialize for a claim-display button with non-blank parameters;
        /// nothing here resets it to false.
        /// </summary>
        private bool _isCompatibleControl;
        private bool _isDisposed;
        private readonly ILogger<IButtonToolTipModel> _logger;
        private IOrderConfirmationDisplayModel _orderConfirmationDisplayModel;
        private object _toolTipContent;

        #endregion

        #region Properties

        public bool IsCompatibleControl
        {
            get => _isCompatibleControl;
            private set => SetProperty(ref _isCompatibleControl, value);
        }


        public object ToolTipContent
        {
            get => _toolTipContent;
            private set => SetProperty(ref _toolTipContent, value);
        }

        #endregion

        #region Constructors

        public ButtonToolTipModel(
            ILogger<IButtonToolTipModel> logger,
            IOrderConfirmationDisplayModel orderConfirmationDisplayModel)
        {
            _logger = logger;
            _orderConfirmationDisplayModel = orderConfirmationDisplayModel;
        }

        #endregion

        #region Protected functions

        /// <summary>
        /// Unhooks the handler before disposing the display model, then clears the field so a later
        /// Dispose(true) skips it.
        /// </summary>
        protected void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (_orderConfirmationDisplayModel != null)
                {
                    _orderConfirmationDisplayModel.PropertyChanged -= OrderConfirmationDisplayModelOnPropertyChanged;
                    _orderConfirmationDisplayModel.Dispose();
                    _orderConfirmationDisplayModel = null;
                }

                _logger.LogDebug("Disposed IButtonToolTipModel.");
            }
        }

        #endregion

        #region Public functions

        public void Dispose()
        {
            // A second Dispose logs and throws ObjectDisposedException rather than being ignored.
            if (_isDisposed)
            {
                _logger.LogError("Duplicate disposal of IButtonToolTipModel attempted.");
                throw new ObjectDisposedException(nameof(ButtonToolTipModel));
            }

            Dispose(true);
            // The flag is set only after cleanup returns, so if Dispose(true) throws, a later
            // Dispose runs the cleanup again.
            _isDisposed = true;
            GC.SuppressFinalize(this);
        }

        public void Initialize(ButtonBehavior buttonType, string buttonParameters)
        {
            _buttonType = buttonType;
            _buttonParameters = buttonParameters;

            // Other button types, and claim buttons with empty or whitespace parameters, leave the
            // model inert: no subscription, not compatible, and a null ToolTipContent.
            if (_buttonType == ButtonBehavior.ClaimOrderConfirmationDisplay && !_buttonParameters.IsNullOrWhiteSpace())
            {
                IsCompatibleControl = true;

                var ocd = ClaimOrderConfirmationDisplayParameters.FromXml(_buttonParameters);

                // Removing before adding keeps exactly one subscription when Initialize runs more
                // than once on the same instance.
                _orderConfirmationDisplayModel.PropertyChanged -= OrderConfirmationDisplayModelOnPropertyChanged;
                _orderConfirmationDisplayModel.PropertyChanged += OrderConfirmationDisplayModelOnPropertyChanged;
                // The display model's Initialize raises UpdateToolTip, which reaches the handler
                // below and fills ToolTipContent straight away.
                _orderConfirmationDisplayModel.Initialize(ocd.OrderConfirmationDisplayOptionsId);
            }
        }

        #endregion

        #region Private functions

        private void OrderConfirmationDisplayModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // nameof yields only the member name "UpdateToolTip", so this matches that property's
            // change notification and ignores all others.
            if (string.Equals(e.PropertyName, nameof(_orderConfirmationDisplayModel.UpdateToolTip)))
            {
                ToolTipContent = _orderConfirmationDisplayModel.GetToolTipMessage();
            }
        }

        #endregion
    }
}
