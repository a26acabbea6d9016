/*
 * Raises cash-in-drawer alerts after events that change a drawer's cash. Validate switches on the
 * event type to a handler. The handler resolves the till by number, then the drawer state through
 * the till's CashDrawerId, and for payment and deposit events first confirms the money is cash.
 * ShouldNotify then compares the drawer's CashInDrawer with the current alert's threshold and, on
 * a match, stores the till number, source and sequence in fields. Execute sets the per-alert
 * settings field before each Validate call, and the notification delegate reads the stored till
 * number to rebuild the details from current state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.Alerting;
using Pos.State;
using Pos.State.Events;
using Pos.State.Ordering;
using Pos.Windows;

namespace Pos.Register.Alerting.EventProcessors
{
	public sealed class CashInDrawerProcessor : EventProcessor
	{
		/// <summary>
		/// Holds the settings of the alert being checked. AlertIfGreaterThan and AlertIfLessThan
		/// read this field instead of taking the alert, so it must be set before Validate runs.
		/// </summary>
		private CashInDrawerAlertSettings _cashInDrawerAlertSettings;
		/// <summary>
		/// Written only by ShouldNotify when a threshold matches, so after a non-matching alert
		/// these fields keep the values from the last match.
		/// </summary>
		private int _tillNumber;
		private Event _eventType;
		private int _source;
		private int _sequence;
		protected override AlertType AlertType => AlertType.CashInDrawer;

		public CashInDrawerProcessor(ILoggerFactory loggerFactory, Dictionary<int, Alert> alerts, IClientInterface clientInterface) 
			: base(clientInterface, loggerFactory.CreateLogger<CashInDrawerProcessor>())
		{
			var cashInDrawerAlerts = alerts.Values.Where(alert => alert.Type == AlertType).ToList();
			SetAlerts(cashInDrawerAlerts);
		}

		public override List<Notification> Execute(PosEventArgs args)
		{
			var notifications = new List<Notification>();

			if (ShouldExecute())
			{
				foreach (var alert in Alerts)
				{
					// A settings object of another type throws InvalidCastException here, and a
					// null one skips the alert.
					_cashInDrawerAlertSettings = (CashInDrawerAlertSettings)alert.Settings;

					if (alert.Type == AlertType.CashInDrawer
						&& alert.Active
						&& _cashInDrawerAlertSettings != null
						&& Validate(args, alert))
					{
						notifications.Add(CreateNotification(() => GetNotificationDetails(), alert.Id));
					}
				}
			}

			return notifications;
		}

		protected override bool Validate(PosEventArgs args, Alert alert)
		{
			_eventType = args.EventData.Type;
			// Any event type without a case throws ArgumentException, so only the listed types may
			// be routed to this processor.
			switch (args.EventData.Type)
			{
				case Event.CashDrawerAssigned:
					return ProcesssCashDrawerEvent(args.EventData);

				case Event.CashDrawerMadePublic:
					return ProcessCashDrawerPublicEvent(args.EventData);

				case Event.CashDrawerPaidInOutDone:
					return ProcessCashDrawerPaidInOutEvent(args.EventData);

				case Event.OrderDepositAdded:
					return ProcessOrderDepositeAddedEvent(args.EventData);

				case Event.OrderDepositReversed:
					return ProcessOrderDepositReversedEvent(args.EventData);

				case Event.PaymentApplied:
					return ProcessPaymentAppliedEvent(args.EventData);

				case Event.PaymentsRemoved:
					return ProcessPaymentsRemovedEvent(args.EventData);

				case Event.PaymentAdjusted:
					return ProcessPaymentAdjustedEvent(args.EventData);

				case Event.SkimCash:
					return ProcessSkimCashEvent(args.EventData);

				default:
					throw new ArgumentException(nameof(args.EventData.Type));
			}
		}

		private bool ProcessSkimCashEvent(EventBase @event)
		{
			var skimCashEvent = (SkimCashEvent)@event;

			if (!TryGetTill(skimCashEvent.TillNumber, out Till till) ||
				!ValidateCashDrawerState(till.CashDrawerId, out CashDrawerState cashDrawerState))
			{
				return false;
			}

			return ShouldNotify(cashDrawerState, skimCashEvent, skimCashEvent.TillNumber);
		}

		private bool ProcessPaymentAdjustedEvent(EventBase @event)
		{
			var result = false;

			var adjustedPaymentEvent = (AdjustPaymentEvent)@event;
			// Looks the payment up on the order by id; a missing or non-cash payment returns false
			// before any till or drawer lookup.
			var adjustedPayment = ClientInterface.State.GetOrder(adjustedPaymentEvent.OrderId, true).Payments.FirstOrDefault(p => p.Id == adjustedPaymentEvent.PaymentId);

			if (adjustedPayment != null && adjustedPayment.Type == PaymentType.Cash)
			{
				if (!TryGetTill(adjustedPaymentEvent.TillNumber, out Till till) ||
					!ValidateCashDrawerState(till.CashDrawerId, out CashDrawerState cashDrawerState))
				{
					return false;
				}

				result = ShouldNotify(cashDrawerState, adjustedPaymentEvent, adjustedPaymentEvent.TillNumber);
			}

			return result;
		}

		private bool ProcessPaymentsRemovedEvent(EventBase @event)
		{
			var result = false;

			var removePaymentEvent = (RemovePaymentsEvent)@event;
			var order = ClientInterface.State.GetOrder(removePaymentEvent.OrderId, true);

			// result holds the outcome for the last cash payment checked, so a later non-match
			// overwrites an earlier match, and a missing till or drawer for any cash payment
			// returns false at once. Example: cash payment A on till 1, whose drawer is over the
			// threshold, then B on till 2, whose drawer is not, gives false.
			foreach (var payment in removePaymentEvent.Payments)
			{
				var orderPayment = order.Payments.FirstOrDefault(p => p.Id == payment.Id);

				if (orderPayment != null && orderPayment.Type == PaymentType.Cash)
				{
					if (!TryGetTill(payment.TillNumber, out Till till) || 
						!ValidateCashDrawerState(till.CashDrawerId, out CashDrawerState cashDrawerState))
					{
						return false;
					}

					result = ShouldNotify(cashDrawerState, removePaymentEvent, payment.TillNumber);
				}
			}
			return result;
		}

		private bool ProcessCashDrawerPaidInOutEvent(EventBase @event)
		{
			var cashDrawerPaidInOutEvent = (CashDrawerPaidInOutEvent)@event;

			// The till number comes from the PaidInOut record rather than from the event itself.
			if (!TryGetTill(cashDrawerPaidInOutEvent.PaidInOut.TillNumber, out var till) ||
				!ValidateCashDrawerState(till.CashDrawerId, out var cashDrawerState))
			{
				return false;
			}

			return ShouldNotify(cashDrawerState, cashDrawerPaidInOutEvent, cashDrawerPaidInOutEvent.PaidInOut.TillNumber);
		}

		private bool ProcessCashDrawerPublicEvent(EventBase @event)
		{
			var cashDrawerPublicEvent = (MakeCashDrawerPublicEvent)@event;

			// A zero starting bank returns false before any till or drawer lookup.
			if (cashDrawerPublicEvent.StartingBank == 0m ||
				!TryGetTill(cashDrawerPublicEvent.TillNumber, out var till) ||
				!ValidateCashDrawerState(till.CashDrawerId, out var cashDrawerState))
			{
				return false;
			}

			return ShouldNotify(cashDrawerState, cashDrawerPublicEvent, cashDrawerPublicEvent.TillNumber);
		}

		private bool ProcesssCashDrawerEvent(EventBase @event)
		{
			var assignCashDrawerEvent = (AssignCashDrawerEvent)@event;

			if (assignCashDrawerEvent.StartingBank == 0m ||
				!TryGetTill(assignCashDrawerEvent.TillNumber, out Till till) ||
				!ValidateCashDrawerState(till.CashDrawerId, out CashDrawerState cashDrawerState))
			{
				return false;
			}

			return ShouldNotify(cashDrawerState, assignCashDrawerEvent, assignCashDrawerEvent.TillNumber);
		}

		private bool ProcessPaymentAppliedEvent(EventBase @event)
		{
			try
			{
				var paymentApplyEvent = (ApplyPaymentEvent)@event;

				// Cash is decided here by the tender's TenderType in settings, not by a payment's
				// PaymentType. Any exception in this lookup chain is logged and treated as no
				// alert.
				if (!ValidateTender(paymentApplyEvent.TenderId) ||
					!TryGetTill(paymentApplyEvent.TillNumber, out Till till) ||
					!ValidateCashDrawerState(till.CashDrawerId, out CashDrawerState cashDrawerState))
				{
					return false;
				}
				return ShouldNotify(cashDrawerState, paymentApplyEvent, paymentApplyEvent.TillNumber);
			}
			catch (Exception ex)
			{
				LogError(ex, "Error occurred while processing PaymentApplied");
				return false;
			}
		}

		private bool ProcessOrderDepositeAddedEvent(EventBase @event)
		{
			var addOrderDepositEvent = (AddOrderDepositEvent)@event;

			if ( !ValidateTender(addOrderDepositEvent.Deposit.TenderId) || 
				!TryGetTill(addOrderDepositEvent.TillNumber, out Till till) || 
				!ValidateCashDrawerState(till.CashDrawerId, out CashDrawerState cashDrawerState))
			{
				return false;
			}

			// The drawer is found from the event's TillNumber, but the till number passed on for
			// the notification comes from the employee and terminal lookup, and the details are
			// rebuilt from that second number.
			var tillNumber = ClientInterface.GetEmployeeTillNumber(addOrderDepositEvent.EmployeeId, addOrderDepositEvent.TerminalId, false);

			return ShouldNotify(cashDrawerState, addOrderDepositEvent, tillNumber);
		}

		private bool ProcessOrderDepositReversedEvent(EventBase @event)
		{
			var reverseOrderDepositEvent = (ReverseOrderDepositEvent)@event;
			var order = ClientInterface.State.GetOrder(reverseOrderDepositEvent.OrderId, true);
			var orderDeposit = order.Deposits.GetById(reverseOrderDepositEvent.OrderDepositId);

			// Both the drawer lookup and the notification use the till found from the employee and
			// terminal, and the tender is taken from the deposit stored on the order.
			var tillNumber = ClientInterface.GetEmployeeTillNumber(reverseOrderDepositEvent.EmployeeId, reverseOrderDepositEvent.TerminalId, false);

			if (!ValidateTender(orderDeposit.Payment.TenderId) ||
				!TryGetTill(tillNumber, out Till till) || 
				!ValidateCashDrawerState(till.CashDrawerId, out CashDrawerState cashDrawerState))
			{
				return false;
			}

			return ShouldNotify(cashDrawerState, reverseOrderDepositEvent, tillNumber);
		}

		private bool AlertIfGreaterThan(CashDrawerState cashDrawerState)
		{
			// Example: GreaterThan with Value 500 fires at 520 but not at exactly 500, since the
			// comparison is strict.
			if (_cashInDrawerAlertSettings.AlertIf == AlertIf.GreaterThan &&
				cashDrawerState.CashInDrawer > _cashInDrawerAlertSettings.Value)
			{
				return true;
			}
			return false;
		}

		private bool AlertIfLessThan(CashDrawerState cashDrawerState)
		{
			// Example: LessThan with Value 100 fires at 80 but not at exactly 100.
			if (_cashInDrawerAlertSettings.AlertIf == AlertIf.LessThan &&
				cashDrawerState.CashInDrawer < _cashInDrawerAlertSettings.Value)
			{
				return true;
			}
			return false;
		}

		private bool ValidateTender(int tenderId)
		{
			if (!ClientInterface.Settings.Tenders.TryGetValue(tenderId, out var tender))
			{
				LogInformation($"Unable to fetch Tender Id {tenderId}");
				return false;
			}
			if (tender.Type != TenderType.Cash)
			{
				LogInformation("Tenders of type Cash are not valid for notifications");
				return false;
			}

			return true;
		}

		private bool ValidateCashDrawerState(int cashDrawerId, out CashDrawerState cashDrawerState)
		{
			cashDrawerState = ClientInterface.State.GetCashDrawerState(cashDrawerId);
			if (cashDrawerState == null)
			{
				LogInformation($"Unable to fetch cash drawer state for cashDrawerId: {cashDrawerId}");
				return false;
			}

			return true;
		}

		private bool TryGetTill(int tillNumber, out Till till)
		{
			if (!ClientInterface.State.Tills.TryGetValue(tillNumber, out till))
			{
				LogInformation($"Unable to fetch Till Id {tillNumber}");
				return false;
			}
			return true;
		}

		private bool ShouldNotify(CashDrawerState cashDrawerState, EventBase eventBase, int tillNumber)
		{
			// Only GreaterThan and LessThan settings can match, so an EqualTo or any other AlertIf
			// value never notifies in this processor.
			if (AlertIfGreaterThan(cashDrawerState) || AlertIfLessThan(cashDrawerState))
			{
				_tillNumber = tillNumber;
				_source = eventBase.Source;
				_sequence = eventBase.Sequence;

				return true;
			}
			return false;
		}

		private CashInDrawerNotificationDetails GetNotificationDetails()
		{
			// Reads state when the delegate runs, so Value is the drawer's cash at that moment.
			// The drawer name and owner come from the state's CurrentTill, and a public till gets
			// a null owner name.
			var cashDrawerId = ClientInterface.State.Tills[_tillNumber].CashDrawerId;
			var state = ClientInterface.State.GetCashDrawerState(cashDrawerId);
			return new CashInDrawerNotificationDetails
			{
				DrawerName = ClientInterface.Settings.CashDrawers[state.CurrentTill.CashDrawerId].Name,
				OwnerName = state.CurrentTill.IsPublic ? null : ClientInterface.GetEmployee(state.CurrentTill.OwnerEmployeeId).FullName,
				TillNumber = _tillNumber,
				Value = state.CashInDrawer,
			};
		}
	}
}
