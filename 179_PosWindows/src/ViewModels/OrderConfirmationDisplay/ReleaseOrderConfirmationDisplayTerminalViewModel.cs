/*
 * Lets the user release one order confirmation display by hand. SetModel records the display ID
 * from a terminals model, and the release command passes that ID to the release model. Failures
 * are logged and not rethrown, so the command never passes an exception up to the view.
 */
using System;
using Syrator.Windows;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Common.Mvvm.Commands;
using Pos.Windows.Interfaces.OrderConfirmationDisplay;

namespace Pos.Windows.ViewModels.OrderConfirmationDisplay
{
    public class ReleaseOrderConfirmationDisplayTerminalViewModel : ComputedBindableBase
    {
        private readonly ILogger<ReleaseOrderConfirmationDisplayTerminalViewModel> _logger;
        private readonly ReleaseOrderConfirmationDisplayTerminalModel _model;
        private DelegateCommand _releaseOrderConfirmationDisplayDelegateCommand;

        public int OrderConfirmationDisplayId { get; private set; }

        public DelegateCommand ReleaseOrderConfirmationDisplayDelegateCommand
        {
            get
            {
                return _releaseOrderConfirmationDisplayDelegateCommand ??
                       (_releaseOrderConfirmationDisplayDelegateCommand = new DelegateCommand(ReleaseOrderConfirmationDisplay));
            }
        }

        public ReleaseOrderConfirmationDisplayTerminalViewModel(ILogger<ReleaseOrderConfirmationDisplayTerminalViewModel> logger,
            ReleaseOrderConfirmationDisplayTerminalModel model)
        {
            _logger = logger;
            _model = model;
        }

        /// <summary>
        /// A null model is ignored; if no model was ever set, the ID stays 0 and the release call
        /// receives 0.
        /// </summary>
        public void SetModel(IOrderConfirmationDisplayTerminalsModel model)
        {
            if (model == null)
            {
                return;
            }

            OrderConfirmationDisplayId = model.OrderConfirmationDisplayId;
        }

        private void ReleaseOrderConfirmationDisplay()
        {
            // Any exception from the release call is caught, logged with the display ID and
            // message, and swallowed, so the UI stays up and this method gives the user no error.
            try
            {
                _model.ReleaseOrderConfirmationDisplay(OrderConfirmationDisplayId);
            }
            catch (Exception ex)
            {                
                _logger.LogError(ex, "Exception while manually releasing an OCD, OCD Id: {0}, Exception Message: {1}", OrderConfirmationDisplayId, ex.Message);
            }
        }
    }
}
