/*
 * Builds the terminal rows of one order confirmation display from its state, then keeps their
 * claim flags in step with later updates. The constructor reads the display's eligible, claimable
 * and auto-claimable terminal ids once. The two update methods then change only the row flags, not
 * the state those flags came from.
 */
using System.Collections.Generic;
using System.Linq;
using Pos.Clients;
using Pos.Common.Mvvm.Base;
using Pos.State.Interfaces;
using Pos.Windows.Interfaces.OrderConfirmationDisplay;

namespace Pos.Windows.ViewModels.OrderConfirmationDisplay
{
    /// <summary>
    /// One order confirmation display of the state with a row for each terminal eligible to claim
    /// it, named as the terminals of the state name them.
    /// </summary>
    public class OrderConfirmationDisplayTerminalsModel : BindableBase, IOrderConfirmationDisplayTerminalsModel
    {
        private int _orderConfirmationDisplayId;
        private string _orderConfirmationDisplayName;

        public int OrderConfirmationDisplayId
        {
            get { return _orderConfirmationDisplayId; }
            set { SetProperty(ref _orderConfirmationDisplayId, value, nameof(OrderConfirmationDisplayId)); }
        }

        public string OrderConfirmationDisplayName
        {
            get { return _orderConfirmationDisplayName; }
            set { SetProperty(ref _orderConfirmationDisplayName, value, nameof(OrderConfirmationDisplayName)); }
        }

        /// <summary>
        /// Fixed after construction: no rows are added or removed later, and only their flags
        /// change.
        /// </summary>
        public List<IOrderConfirmationDisplayTerminalModel> OrderConfirmationDisplayTerminalModels { get; }

        public OrderConfirmationDisplayTerminalsModel(IOrderConfirmationDisplay orderConfirmationDisplay, Terminals terminals)
        {
            OrderConfirmationDisplayId = orderConfirmationDisplay.Id;
            OrderConfirmationDisplayName = orderConfirmationDisplay.Name;
            // A display with no eligible-terminal list yields no rows rather than an exception.
            // Example: eligible {3, 5}, claimable {5} and auto-claimable register 3 give row 3
            // with IsClaimable false and IsAutoClaimable true, and row 5 with the reverse.
            OrderConfirmationDisplayTerminalModels = (orderConfirmationDisplay.EligibleTerminalIds ?? new List<int>())
                .Select(terminalId => (IOrderConfirmationDisplayTerminalModel)new OrderConfirmationDisplayTerminalModel(orderConfirmationDisplay.Id)
                {
                    TerminalId = terminalId,
                    TerminalName = terminals?.GetById(terminalId)?.Name,
                    IsClaimable = orderConfirmationDisplay.ClaimableTerminalIds?.Contains(terminalId) == true,
                    IsAutoClaimable = orderConfirmationDisplay.AutoClaimableRegisterId == terminalId,
                })
                .ToList();
        }

        /// <summary>
        /// Updates every row with that id; an id with no row changes nothing.
        /// </summary>
        public void UpdateClaimableTerminal(int terminalId, bool isClaimable)
        {
            foreach (var terminal in OrderConfirmationDisplayTerminalModels.Where(t => t.TerminalId == terminalId))
            {
                terminal.IsClaimable = isClaimable;
            }
        }

        /// <summary>
        /// Sets the flag on the matching row and clears it on all others, so at most one row is
        /// auto-claimable; an id with no row clears every row.
        /// </summary>
        public void UpdateAutoClaimableTerminal(int terminalId)
        {
            foreach (var terminal in OrderConfirmationDisplayTerminalModels)
            {
                terminal.IsAutoClaimable = terminal.TerminalId == terminalId;
            }
        }
    }
}
