/*
 * Holds one terminal's order confirmation display settings for binding. SetModel copies the name,
 * terminal ID, display ID and the two claimable flags from a terminal model, and the two commands
 * then flip those flags. The flips change only this view model's state; nothing here writes them
 * back to the model.
 */
using Syrator.Windows;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Common.Mvvm.Commands;
using Pos.Windows.Interfaces.OrderConfirmationDisplay;

namespace Pos.Windows.ViewModels.OrderConfirmationDisplay
{
    public class OrderConfirmationDisplayTerminalViewModel : ComputedBindableBase, IOrderConfirmationDisplayTerminalViewModel
    {
        private bool _isTerminalClaimable;
        private bool _isAutoClaimable;
        private readonly ILogger<IOrderConfirmationDisplayTerminalViewModel> _logger;
        private DelegateCommand _terminalClaimableDelegateCommand;
        private DelegateCommand _terminalAutoClaimableDelegateCommand;
        private string _terminalName;

        /// <summary>
        /// The claimable flags have private setters, so outside code changes them only through
        /// SetModel or the toggle commands.
        /// </summary>
        public bool IsTerminalClaimable
        {
            get { return _isTerminalClaimable; }
            private set { SetProperty(ref _isTerminalClaimable, value, nameof(IsTerminalClaimable)); }
        }
        public bool IsAutoClaimable
        {
            get { return _isAutoClaimable; }
            private set { SetProperty(ref _isAutoClaimable, value, nameof(IsAutoClaimable)); }
        }

        /// <summary>
        /// A plain auto-property: assigning it raises no change notification, unlike the properties
        /// backed by SetProperty.
        /// </summary>
        public int OrderConfirmationDisplayId { get; private set; }

        public DelegateCommand TerminalClaimableDelegateCommand
        {
            get
            {
                return _terminalClaimableDelegateCommand ??
                       (_terminalClaimableDelegateCommand = new DelegateCommand(TerminalClaimableExecuted));
            }
        }

        public DelegateCommand TerminalAutoClaimableDelegateCommand
        {
            get
            {
                return _terminalAutoClaimableDelegateCommand ??
                       (_terminalAutoClaimableDelegateCommand = new DelegateCommand(TerminalAutoClaimableExecuted));
            }
        }

        /// <summary>
        /// Like OrderConfirmationDisplayId, this is set only by SetModel and is not announced to
        /// bindings.
        /// </summary>
        public int TerminalId { get; private set; }

        public string TerminalName
        {
            get { return _terminalName; }
            private set { SetProperty(ref _terminalName, value, nameof(TerminalName)); }
        }

        public OrderConfirmationDisplayTerminalViewModel(ILogger<IOrderConfirmationDisplayTerminalViewModel> logger)
        {
            _logger = logger;
        }

        public void SetModel(IOrderConfirmationDisplayTerminalModel model)
        {
            // A null model is ignored, so the view model keeps the values it already had, or its
            // defaults (null name, zero IDs, false flags) if SetModel never ran with data.
            if (model == null)
            {
                return;
            }
            TerminalName = model.TerminalName;
            TerminalId = model.TerminalId;
            IsTerminalClaimable = model.IsClaimable;
            IsAutoClaimable = model.IsAutoClaimable;
            OrderConfirmationDisplayId = model.OrderConfirmationDisplayId;
        }

        private void TerminalClaimableExecuted()
        {
            // Each execution inverts the flag, so two taps return it to its first value;
            // SetProperty then notifies the view.
            IsTerminalClaimable = !IsTerminalClaimable;
        }

        private void TerminalAutoClaimableExecuted()
        {
            IsAutoClaimable = !IsAutoClaimable;
        }
    }
}
