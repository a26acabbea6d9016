/*
 * Turns a clock-out event into one notification for each active auto-clock-out alert whose
 * settings match it. The constructor keeps only AutoClockOut alerts from the shared dictionary.
 * When ShouldExecute allows, Execute checks each alert with Validate. For each match it hands
 * CreateNotification a delegate that builds the details from the event's business date and
 * employee id, plus the employee's full name read from state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.Alerting;
using Pos.State.Events;
using Pos.Windows;

namespace Pos.Register.Alerting.EventProcessors
{
	public sealed class AutoClockoutProcessor : EventProcessor
	{
		protected override AlertType AlertType => AlertType.AutoClockOut;

		public AutoClockoutProcessor(ILoggerFactory loggerFactory, Dictionary<int, Alert> alerts, IClientInterface clientInterface)
			: base(clientInterface, loggerFactory.CreateLogger<AutoClockoutProcessor>())
		{
			var autoClockOutAlerts = alerts.Values.Where(alert => alert.Type == AlertType).ToList();
			SetAlerts(autoClockOutAlerts);
		}

		public override List<Notification> Execute(PosEventArgs args)
		{
			var notifications = new List<Notification>();

			if (ShouldExecute())
			{
				// Throws InvalidCastException if the event data is not a ClockOutEvent.
				var clockoutEvent = (ClockOutEvent)args.EventData;

				foreach (var alert in Alerts)
				{
					if (alert.Active && Validate(args, alert))
					{
						notifications.Add(CreateNotification(() => GetNotificationDetails(clockoutEvent), alert.Id));
					}
				}
			}

			return notifications;
		}

		private AutoClockOutNotificationDetails GetNotificationDetails(ClockOutEvent clockoutEvent)
		{
			var notificationDetails = new AutoClockOutNotificationDetails
			{
				BusinessDate = clockoutEvent.BusinessDate,
				EmployeeId = clockoutEvent.ClockOutEmployeeId,
				EmployeeName = ClientInterface.State.GetEmployee(clockoutEvent.ClockOutEmployeeId).FullName
			};
			return notificationDetails;
		}

		protected override bool Validate(PosEventArgs args, Alert alert)
		{
			var clockOutEvent = (ClockOutEvent)args.EventData;
			var settings = (AutoClockOutAlertSettings)alert.Settings;

			if (!clockOutEvent.IsAutoClockOut)
			{
				return false;
			}

			if (!settings.LimitByJob)
			{
				return true;
			}

			// Example: JobIds {3, 7} with event JobId 7 matches, while JobId 5 returns false. With
			// LimitByJob set and an empty list, no clock-out matches.
			foreach (int jobCode in settings.JobIds)
			{
				if (jobCode == clockOutEvent.JobId)
				{
					return true;
				}
			}

			return false;
		}
	}
}
