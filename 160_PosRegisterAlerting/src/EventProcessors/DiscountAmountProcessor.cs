/*
 * Raises notifications when a discount applied to an order meets an alert's amount rule. For each
 * alert, Execute first loads the alert's settings, the order discount, its order and the discount
 * definition into fields. Validate then reads those fields: it applies the post-close rule and the
 * amount comparison, then drops approved, employee or loyalty discounts that the settings exclude.
 * Each matching alert gets a notification whose details combine the stored fields with the applier
 * and approver names resolved in Execute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.Alerting;
using Pos.State.Events;
using Pos.State.Ordering;
using Pos.Windows;

namespace Pos.Register.Alerting.EventProcessors
{
	public sealed class DiscountAmountProcessor : EventProcessor
	{
		/// <summary>
		/// Per-alert working values, overwritten on each loop pass in Execute. Validate and
		/// GetNotificationDetails read these fields instead of their arguments.
		/// </summary>
		private Discount _discount;
		private OrderDiscount _orderDiscount;
		private State.Order _order;
		private DiscountAmountAlertSettings _discountAmountAlertSettings;

		protected override AlertType AlertType => AlertType.DiscountAmount;

		public DiscountAmountProcessor(ILoggerFactory loggerFactory, Dictionary<int, Alert> alerts, IClientInterface clientInterface) 
			: base(clientInterface, loggerFactory.CreateLogger<DiscountAmountProcessor>())
		{
			var discountAmountAlerts = alerts.Values.Where(alert => alert.Type == AlertType).ToList();
			SetAlerts(discountAmountAlerts);
		}

		public override List<Notification> Execute(PosEventArgs args)
		{
			// Stays null when ShouldExecute is false; otherwise the method returns an empty list
			// when there are no alerts.
			List<Notification> notifications = null;
			if (ShouldExecute())
			{
				notifications = new List<Notification>();

				foreach (var alert in Alerts)
				{
					// This check sits inside the loop, so a non-discount event returns null only
					// when at least one alert exists.
					if (!(args.EventData is ApplyDiscountEvent applyDiscount))
					{
						return null;
					}

					// Settings of another type become null here, and Validate rejects them.
					_discountAmountAlertSettings = alert.Settings as DiscountAmountAlertSettings;
					_orderDiscount = applyDiscount.OrderDiscount;
					_order = ClientInterface.State.GetOrder(_orderDiscount.OrderId, false);
					_discount = ClientInterface.Settings.Discounts.GetById(_orderDiscount.DiscountId);

					if (alert.Active && Validate(args, alert))
					{
						var applierName = GetEmployeeName(_orderDiscount.EmployeeId);

						var approvedByEmployee = IsValidEmployee((_orderDiscount.ApproverEmployeeId)) ? 
							ClientInterface.GetEmployee(_orderDiscount.ApproverEmployeeId) : null;

						notifications.Add(CreateNotification(() => GetNotificationDetails(applierName, approvedByEmployee?.FullName), alert.Id));
					}
				}
			}
			return notifications;
		}

		private DiscountAmountNotificationDetails GetNotificationDetails(string applierName, string approvedByEmployee)
		{
			return new DiscountAmountNotificationDetails
			{
				Amount = _orderDiscount.Amount,
				ApplierName = applierName,
				ApproverName = approvedByEmployee,
				DiscountName = _discount.Name + (string.IsNullOrEmpty(_orderDiscount.Name) ? "" : $" - {_orderDiscount.Name}"),
				OrderDiscountId = _orderDiscount.Id,
				OrderId = _order.Id
			};
		}

		private bool ShouldTriggerBasedOnAmount(decimal amount, DiscountAmountAlertSettings settings)
		{
			switch (settings.AlertIf)
			{
				// A case whose guard fails falls through to default. Example: with Value 10,
				// amount 10 matches only EqualTo and amount 12 matches only GreaterThan.
				case AlertIf.EqualTo when amount == settings.Value:
				case AlertIf.LessThan when amount < settings.Value:
				case AlertIf.GreaterThan when amount > settings.Value:
					return true;
				default:
					return false;
			}
		}

		protected override bool Validate(PosEventArgs args, Alert alert)
		{
			// With PostCloseOnly set, the order must have closed and the discount must be created
			// strictly after that first close.
			if (_discountAmountAlertSettings == null || 
				_orderDiscount == null || 
				(_discountAmountAlertSettings.PostCloseOnly &&
				(_order.FirstCloseTime == DateTime.MinValue || _orderDiscount.CreatedTime <= _order.FirstCloseTime)) ||
				!ShouldTriggerBasedOnAmount(_orderDiscount.Amount, _discountAmountAlertSettings))
			{
				return false;
			}

			var approver  = IsValidEmployee((_orderDiscount.ApproverEmployeeId)) ? ClientInterface.GetEmployee(_orderDiscount.ApproverEmployeeId) : null;

			// A missing discount definition blocks the alert, as does any exclusion flag whose
			// condition holds. A discount counts as approved only when IsValidEmployee accepts the
			// approver id.
			if (_discount == null ||
				(_discountAmountAlertSettings.ExcludeApprovedDiscounts && approver != null) ||
				(_discountAmountAlertSettings.ExcludeEmployeeDiscounts && _discount.IsEmployeeDiscount) ||
				(_discountAmountAlertSettings.ExcludeLoyaltyDiscounts && _discount.IsLoyaltyDiscount))
			{
				return  false;
			}

			return true;
		}

		private string GetEmployeeName(int employeeId)
		{
			// Ids -1 and 0 are shown as System and N/A without a lookup. An employee who is not
			// found becomes Employee Id followed by the id.
			if (employeeId == -1)
			{
				return "System";
			}

			if (employeeId == 0)
			{
				return "N/A";
			}

			var employee = ClientInterface.GetEmployee(employeeId);

			return (employee != null) ? employee.FullName : $"Employee Id {employeeId}";
		}
	}
}
