using System.Collections.Generic;
using System.Linq;
using Pos.Settings;
using Pos.State.Ordering;
using Pos.Utilities;

namespace Pos.State.TillManagement 
{
	/// <summary>Calculates the tip payouts to be made on checkout</summary>
	public class CalculateCheckoutTipPayoutsTask
	{
		private readonly ILocationSettings _locationSettings;
		private readonly IState _state;
		private readonly Till _till;
		private readonly List<CheckoutTipPayout> _tipPayouts = new List<CheckoutTipPayout>();

		/// <summary>Constructor</summary>
		/// <param name="till">The Till being closed out</param>
		/// <param name="state">State at the time the Till being closed out</param>
		/// <param name="locationSettings">ILocationSettings</param>
		public CalculateCheckoutTipPayoutsTask(Till till, IState state, ILocationSettings locationSettings)
		{
			_till = Guard.ArgumentNotNull(till, nameof(till));
			_state = Guard.ArgumentNotNull(state, nameof(state));
			_locationSettings = Guard.ArgumentNotNull(locationSettings, nameof(locationSettings));
		}

		/// <summary>Execute method</summary>
		public List<CheckoutTipPayout> Execute()
		{
			// For all non-training Orders create a list of CheckoutTipPayouts
			foreach(Order order in _state.Orders.Values.Where(i => !i.Training))
			{
				// Get the non-applied deposits for today's business day
				foreach(OrderDeposit deposit in order.Deposits.Where(i => !i.Applied && i.Payment.BusinessDate == _state.BusinessDate))
				{
					// The deposit id is passed through so the payout records the deposit rather
					// than the payment.
					ProcessPayment(order, deposit.Payment, deposit.Id);
				}

				// Get the payments for today's business day
				foreach(IPayment payment in order.Payments.Where(i => i.BusinessDate == _state.BusinessDate))
				{
					// Zero marks a regular payment, so deposit ids must never be 0.
					ProcessPayment(order, payment, 0);
				}
			}

			return _tipPayouts;
		}

		/// <summary>Calculates the tip payouts for a given payment.  Adds the results to the _tipPayouts collection</summary>
		private void ProcessPayment(Order order, IPayment payment, int depositId)
		{
			// For all payment details with tips and not yet paid out create a checkout tip payout object
			foreach(PaymentDetail paymentDetail in payment.Details.Where(i => i.TipAmount != decimal.Zero && !i.TipPaidOutTillNumber.HasValue))
			{
				bool isDespoit;
				int paymentId;

				if(ShouldPayoutTip(order, paymentDetail))
				{
					if (depositId == 0)
					{
						isDespoit = false;
						paymentId = payment.Id;
					}
					else
					{
						isDespoit = true;
						paymentId = depositId;
					}

					CheckoutTipPayout tipPayout = new CheckoutTipPayout(order.Id, isDespoit, paymentId, paymentDetail.Id);
					_tipPayouts.Add(tipPayout);
				}
			}
		}

		private bool ShouldPayoutTip(Order order, PaymentDetail paymentDetail)
		{
			// State older than version 15 pays a tip only to the till that took the payment.
			if(_state.CurrentStateVersion < 15.0M)
			{
				if(paymentDetail.TillNumber == _till.Number)
				{
					return true;
				}

				return false;
			}

			// A public till pays tips for orders rung on it. A private till pays for orders of its
			// owner, who is the closing employee under alternate drawer checkout and otherwise the
			// order owner.
			if(_till.IsPublic)
			{
				if(order.TillNumber == _till.Number)
				{
					return true;
				}
			}
			else
			{
				var employeeId = _locationSettings.Options.Printing.Checkout.UseAlternateDrawerCheckout ? order.ClosedByEmployeeId : order.OwnerId;
				
				if(employeeId == _till.OwnerEmployeeId)
				{
					return true;
				}
			}


			// For cases like deferred tender where the tip payout is owed to another employee
			// and their till hasn't been updated or they are closing out, payout to till of closing employee
			if(paymentDetail.TillNumber != _till.Number)
			{
				return false;
			}

			// Without an owner there is no employee state to check, so nothing is paid.
			if(order.OwnerId == 0)
			{
				return false;
			}

			if(!_state.GetEmployeeState(order.OwnerId).TillNumbers.Any(tn => tn != 0))
			{
				return true;
			}

			return false;
		}
	}
}
