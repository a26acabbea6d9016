/*
 * Raises a notification when a customer is assigned to an order, for each active CustomerAssigned
 * alert that passes Validate. Validate filters only when the alert is post-close-only. The
 * notification delegate then names the customer, preferring the customer service's full name over
 * the order's masked account number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.Alerting;
using Pos.State.Events;
using Pos.Windows;
using Pos.Windows.Service;

namespace Pos.Register.Alerting.EventProcessors
{
	public sealed class CustomerAssignedProcessor : EventProcessor
	{
		protected override AlertType AlertType => AlertType.CustomerAssigned;

		public CustomerAssignedProcessor(ILoggerFactory loggerFactory, Dictionary<int, Alert> alerts, IClientInterface clientInterface) 
			: base(clientInterface, loggerFactory.CreateLogger<CustomerAssignedProcessor>())
		{
			var customerAssignedAlerts = alerts.Values.Where(alert => alert.Type == AlertType).ToList();
			SetAlerts(customerAssignedAlerts);
		}

		public override List<Notification> Execute(PosEventArgs args)
		{
			var notifications = new List<Notification>();

			if (ShouldExecute())
			{
				var customerAssignedEvent = (AssignCustomerEvent)args.EventData;

				foreach (var alert in Alerts)
				{
					if (alert.Active && Validate(args, alert))
					{
						notifications.Add(CreateNotification(() => GetNotificationDetails(customerAssignedEvent), alert.Id));
					}
				}
			}

			return notifications;
		}

		protected override bool Validate(PosEventArgs args, Alert alert)
		{
			var assignCustomerEvent = (AssignCustomerEvent)args.EventData;
			var customerAssignedAlert = (CustomerAssignedAlertSettings)alert.Settings;
			var order = ClientInterface.State.GetOrder(assignCustomerEvent.OrderId, true);

			// Example: an order first closed at 10:00 with the customer assigned at 10:05 passes.
			// An assignment at 9:55 or at exactly 10:00 returns false, as does an order never
			// closed (FirstCloseTime still MinValue).
			if (customerAssignedAlert.PostCloseOnly &&
				(order.FirstCloseTime == DateTime.MinValue || 
				order.CustomerAssignedTime <= order.FirstCloseTime))
			{
				return false;
			}

			return true;
		}

		private NotificationDetails GetNotificationDetails(AssignCustomerEvent assignCustomerEvent)
		{
			// The masked account number is the fallback name. Any exception from CustomerService
			// is logged by its message only, and the fallback is kept.
			var customerName = ClientInterface.State.GetOrder(assignCustomerEvent.OrderId, true).CustomerMaskedAccountNumber;

			try
			{
				var customer = CustomerService.GetById(assignCustomerEvent.CustomerId, true, true);
				var fullName = customer?.FullName;

				if (!fullName.IsNullOrEmpty())
				{
					customerName = fullName;
				}
			}
			catch (Exception e)
			{
				LogInformation(e.Message);
			}

			return new CustomerAssignedNotificationDetails
			{
				CustomerName = customerName,
				OrderId = assignCustomerEvent.OrderId
			};
		}
	}
}
