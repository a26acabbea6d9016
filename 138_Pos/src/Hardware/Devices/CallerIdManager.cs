/*
 * Connects the caller ID device when this terminal is the one configured for caller ID, and turns
 * the device's events into status updates on the client. Initialize maps the configured model to a
 * device type, subscribes OnCallerIdEvent and initializes the device on the configured COM port.
 * Each event is dropped while end of day runs. Otherwise it is posted through the dispatcher to
 * ProcessCallerId, which replaces missing or coded name and number values with display text before
 * calling UpdateCalledIdStatus. The device and logger are static fields set by Initialize.
 */
using Syrator.Hardware;
using Syrator.Hardware.Properties;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Pos.Windows;
using Pos.Windows.Exceptions;
using System;
using System.Runtime.CompilerServices;

namespace Pos.Hardware.Devices
{
	using Resources = Syrator.Hardware.Properties.Resources;
	using ServiceProvider = Syrator.Services.ServiceProvider;

	public static class CallerIdManager
	{
		private static CallerIdDevice _callerIdDevice;
		private static ILogger _logger;
		public static void Initialize()
		{
			var loggerFactory = ServiceProvider.Instance.ResolveInstance<ILoggerFactory>(true);
			_logger = loggerFactory.CreateLogger(typeof(CallerIdManager).Name);
			// The device is created before the terminal check, so _callerIdDevice is non-null even
			// on terminals that return early without configuring it.
			_callerIdDevice = new CallerIdDevice(loggerFactory.CreateLogger<CallerIdDevice>());

			try
			{
				var posClientSettings = PosWindowsClient.ClientInterface;
				var posCallerId = posClientSettings.Options.System.CallerId;
				var callerIdType = CallerIdType.None;

				// Only the terminal named in the caller ID options talks to the device; every
				// other terminal leaves it untyped and unsubscribed.
				if (posCallerId.TerminalId != posClientSettings.CurrentTerminalId)
				{
					return;
				}


				if (posCallerId.Model != CallerIdModel.None)
				{
					var settings = new CallerIdSettings();
					settings.Port = (uint)posCallerId.ComPort;

					// A model outside the three listed cases leaves callerIdType at None, yet the
					// device is still subscribed and initialized.
					switch (posCallerId.Model)
					{
						case CallerIdModel.Emulator:
							callerIdType = CallerIdType.Emulator;
							break;
						case CallerIdModel.Rochelle2045:
							callerIdType = CallerIdType.Rochelle2045;
							break;
						case CallerIdModel.Rochelle2050:
							callerIdType = CallerIdType.Rochelle2050;
							break;
					}

					_callerIdDevice.SetType(callerIdType);
					_callerIdDevice.OnCalledIdDeviceEvent += OnCallerIdEvent;

					// CallerIdException and other exceptions get different resource messages, and
					// both are shown to the user instead of being logged.
					try
					{
						_callerIdDevice.Initialize(settings);
					}
					catch (CallerIdException e)
					{
						PosClientMessageBox.Show(string.Format(Resources.ErrorActivatingCallerId, e.Message));
					}
					catch (Exception e)
					{
						PosClientMessageBox.Show(string.Format(Resources.UnhandledExceptionActivatingCallerId, e.Message));
					}
				}
			}
			catch (Exception exception)
			{
				LogError(exception);
			}
		}

		private static void OnCallerIdEvent(CallerIdData data)
		{
			// Events that arrive while end of day runs are discarded, not queued for later.
			if (PosWindowsClient.Instance.EndOfDayRunning)
				return;

			ProcessCallerIdEvent(data);
		}

		/// <summary>Logs any errors that happen using the _logger ILogger object if not null.</summary>
		/// <param name="exception">Exception to log with the error message.</param>
		/// <param name="message"></param>
		/// <param name="callingMethod"></param>
		private static void LogError(Exception exception, string message = "", [CallerMemberName] string callingMethod = "")
		{
			_logger?.LogError(exception, $"CallerIdManager error in {callingMethod} {message}");

		}

		public static void ProcessCallerIdEvent(CallerIdData data)
		{
			try
			{
				// BeginInvoke queues ProcessCallerId on the dispatcher and returns at once, so the
				// device's event never waits on the client update.
				Pos.Common.Mvvm.Dispatcher.DispatcherService.BeginInvoke(new ProcessCallerIdDelegate(ProcessCallerId), data);
			}
			catch (Exception exception)
			{
				LogError(exception);
			}
		}

		public delegate void ProcessCallerIdDelegate(CallerIdData data);

		public static void ProcessCallerId(CallerIdData data)
		{
			try
			{
				// Only caller data events and ringing status changes are forwarded; every other
				// status update is ignored.
				if (data.EventType == CallerIdEventType.CallerIdData ||
					(data.EventType == CallerIdEventType.StatusUpdated && data.Status == PhoneLineStatusCode.Ringing))
				{
					var phoneNumber = data.PhoneNumber;

					// Null becomes the Unknown text, and the single-letter codes "O" and "P"
					// become the OutOfArea and Private texts. Any other value passes through
					// unchanged, and the name below gets the same mapping.
					if (phoneNumber == null)
					{
						phoneNumber = Resources.Unknown;
					}
					else if (phoneNumber == "O")
					{
						phoneNumber = Resources.OutOfArea;
					}
					else if (phoneNumber == "P")
					{
						phoneNumber = Resources.Private;
					}

					// The ReverseCallerName option chooses which of the two name forms carried by
					// the data is shown.
					var name = PosWindowsClient.ClientInterface.Options.System.CallerId.ReverseCallerName ? data.CallerNameReversed : data.CallerName;


					if (name == null)
					{
						name = Resources.Unknown;
					}
					else if (name == "O")
					{
						name = Resources.OutOfArea;
					}
					else if (name == "P")
					{
						name = Resources.Private;
					}

					PosWindowsClient.ClientInterface.UpdateCalledIdStatus(data.EventType, data.Status, data.LineNumber,
						name, phoneNumber);
				}
			}
			catch (ClientException exception)
			{
				// Only ClientException is caught here; any other exception escapes into the
				// dispatcher.
				LogError(exception, "Exception processing Called ID Status Event");
			}
		}
	}
}
