namespace Pos.State.Processing
{
	using Pos.Settings;
	using Pos.State.Events;
	using Pos.State.TillManagement;
	using Pos.State.Validation.Operations;

	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Reverses a till checkout, returning the till to its owner and cash drawer, clearing its
	/// checkout totals and marking the checkout record deleted.
	/// </summary>
	internal class UndoCheckoutEventProcessor : EventProcessor
	{
		private readonly ILocationSettings _settings;
		private readonly IState _state;
		private readonly UndoCheckoutEvent _undoCheckoutEvent;

		private readonly List<CheckoutTipPayout> _checkoutTipPayouts = new List<CheckoutTipPayout>();
		internal List<CheckoutTipPayout> CheckoutTipPayouts
		{
			get { return _checkoutTipPayouts; }
		}

		private Till _till;
		internal Till Till
		{
			get { return _till; }
			private set { _till = value; }
		}

		internal UndoCheckoutEventProcessor(UndoCheckoutEvent undoCheckoutEvent, IState state, ILocationSettings settings)
		{
			_undoCheckoutEvent = undoCheckoutEvent;
			_state = state;
			_settings = settings;
		}

		protected override void Process()
		{
			// The indexer lookup assumes the till exists, which Validate is expected to check
			// before Process runs.
			var till = _state.Tills[_undoCheckoutEvent.TillNumber];

			//Add till back to employee list
			if (!till.IsPublic)
			{
                var ownerEmployeeState = _state.GetEmployeeState(till.OwnerEmployeeId);
                ownerEmployeeState.TillNumbers.Add(till.Number);
			}
			//Add till back to drawer
			if (till.IsAssignedToCashDrawer)
			{
                var cashDrawerState = _state.GetCashDrawerState(till.CashDrawerId);
				//no need to assign driver, as it is not even aware it was removed, it is only removed when a different till is openned.
				cashDrawerState.TillNumber = till.Number;
				cashDrawerState.CurrentTill = till;
			}

			// Resets the fields set at checkout; DateTime.MinValue and zero stand for "not checked
			// out".
			till.CheckedOut = false;
			till.CheckoutRequestedByEmployeeId = 0;
			till.CheckoutTime = DateTime.MinValue;
			till.DeclaredCash = 0.0m;
			till.OverShort = 0.0m;

            //we delete the checkout record so that reports don't include this record
            var checkout = _state.GetLastTillCheckout(_undoCheckoutEvent.TillNumber);
            // Tip payouts are handled before the record is flagged deleted, passing null in place
            // of a second payout list.
            EventProcessorHelper.ProcessCheckoutTipPayouts(checkout.TipPayouts, null, _state, _undoCheckoutEvent.Created);
            checkout.Deleted = true;

			//make sure everyone uses the right till and cashdrawer objects
			//this is easier than figuring out up in WM how to update the global variables
            this.Till = till;
			// Exposes the same till and payout objects the state now holds, so callers update
			// those instances and not stale copies.
			this.CheckoutTipPayouts.AddRange(checkout.TipPayouts);
		}

		protected override void Validate()
		{
            var validator = new UndoCheckoutValidator(
                _undoCheckoutEvent.TerminalId,
                _undoCheckoutEvent.TerminalIdForTill,
                _undoCheckoutEvent.EmployeeId,
                _undoCheckoutEvent.TillNumber,
                _settings,
                _state
                );

			validator.Execute();
		}
	}
}
