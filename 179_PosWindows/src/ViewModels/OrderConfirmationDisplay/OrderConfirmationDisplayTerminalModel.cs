/*
 * Holds one terminal's claim flags for one order confirmation display as bindable properties, so a
 * view bound to it sees changes to whether the terminal may claim the display and whether it
 * claims it by itself. The display id is fixed at construction, and the other values are set
 * afterwards, typically through an object initializer.
 */
using Pos.Common.Mvvm.Base;
using Pos.Windows.Interfaces.OrderConfirmationDisplay;

namespace Pos.Windows.ViewModels.OrderConfirmationDisplay
{
    /// <summary>
    /// One terminal eligible to claim an order confirmation display: whether it may claim it and
    /// whether it claims it by itself.
    /// </summary>
    public class OrderConfirmationDisplayTerminalModel : BindableBase, IOrderConfirmationDisplayTerminalModel
    {
        private bool _isAutoClaimable;
        private bool _isClaimable;
        private int _terminalId;
        private string _terminalName;

        /// <summary>
        /// Each setter goes through SetProperty, which raises a change notification for the named
        /// property.
        /// </summary>
        public bool IsAutoClaimable
        {
            get { return _isAutoClaimable; }
            set { SetProperty(ref _isAutoClaimable, value, nameof(IsAutoClaimable)); }
        }

        public bool IsClaimable
        {
            get { return _isClaimable; }
            set { SetProperty(ref _isClaimable, value, nameof(IsClaimable)); }
        }

        /// <summary>
        /// Read-only after construction, so a row always stays tied to the display it was built
        /// for.
        /// </summary>
        public int OrderConfirmationDisplayId { get; }

        public int TerminalId
        {
            get { return _terminalId; }
            set { SetProperty(ref _terminalId, value, nameof(TerminalId)); }
        }

        public string TerminalName
        {
            get { return _terminalName; }
            set { SetProperty(ref _terminalName, value, nameof(TerminalName)); }
        }

        public OrderConfirmationDisplayTerminalModel(int orderConfirmationDisplayId)
        {
            OrderConfirmationDisplayId = orderConfirmationDisplayId;
        }
    }
}
