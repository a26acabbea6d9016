/*
 * Owns one static customer display device for the process, chosen by the terminal's configured
 * display type, and offers text helpers sized to that display's width. Initialize records the idle
 * message, and only on the first call creates the device, applies serial or named-device settings,
 * opens and clears it, and scrolls the idle message. UpdateDisplay, ScrollMessage and ClearDisplay
 * do nothing until a device exists, and they swallow device and IO errors. Terminate closes the
 * device but keeps the reference.
 */
using Syrator.Hardware;
using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.Settings;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace Pos.Windows.Ordering
{
	public static class CustomerDisplayManager
	{
		private static CustomerDisplayServer _display;
		/// <summary>
		/// Only overwritten when the configured message is not empty, so a later empty
		/// configuration keeps the previous message.
		/// </summary>
		private static string _idleMessage;
		/// <summary>The Logger object we should use for writing the error messages.</summary>
		private static ILogger _logger;

		public static void Initialize(LocationSettings locationSettings, ILogger logger, int terminalId)
		{
			try
			{
				var idleMessage = locationSettings.Options.CustomerDisplay.Line.Message;
				if (idleMessage != string.Empty)
					_idleMessage = idleMessage;

				// Later calls only refresh the idle message; the device is not recreated while
				// _display is set, and that includes after Terminate.
				if (_display == null)
				{
					// Returns without a device when the terminal is not a RegisterTerminal or has
					// no display type; in that case the logger is not stored either.
					if (!(locationSettings.Terminals.GetById(terminalId) is RegisterTerminal posTerminal) ||
						posTerminal.CustomerDisplayType == CustomerDisplayType.None)
						return;

					_logger = logger;
					var settings = new CustomerDisplaySettings();

					try
					{
						switch (posTerminal.CustomerDisplayType)
						{
							// The four serial models share 9600 baud, the terminal's port and a
							// 20-character width, while the OPOS and POS for .NET devices are
							// addressed by name instead.
							case CustomerDisplayType.CD5220:
								_display = new CD5220CustomerDisplay();
								settings.BaudRate = 9600;
								settings.ComPort = (int)posTerminal.CustomerDisplayPort;
								settings.DisplayWidth = 20;
								break;
							case CustomerDisplayType.ESCPOS:
								_display = new EscPosCustomerDisplay();
								settings.BaudRate = 9600;
								settings.ComPort = (int)posTerminal.CustomerDisplayPort;
								settings.DisplayWidth = 20;
								break;
							case CustomerDisplayType.NORITAKE:
								_display = new NoritakeCustomerDisplay();
								settings.BaudRate = 9600;
								settings.ComPort = (int)posTerminal.CustomerDisplayPort;
								settings.DisplayWidth = 20;
								break;
							case CustomerDisplayType.POS7300:
								_display = new Pos7300CustomerDisplay();
								settings.BaudRate = 9600;
								settings.ComPort = (int)posTerminal.CustomerDisplayPort;
								settings.DisplayWidth = 20;
								break;
							case CustomerDisplayType.OPOS:
								_display = new OposCustomerDisplay();
								settings.Location = posTerminal.CustomerDisplayName;
								break;
							case CustomerDisplayType.PosForDotNet:
								_display = new PosForDotNetCustomerDisplay();
								settings.Location = posTerminal.CustomerDisplayName;
								break;							
						}

						// Settings are applied before Open, and the display is cleared before the
						// idle message starts scrolling.
						_display.Initialize(settings);
						_display.Open();
						_display.ClearDisplay();

						if (_idleMessage != string.Empty)
							_display.ScrollMessage(_idleMessage);

					}
					catch (CustomerDisplayException exception)
					{
						if (_logger != null)
						{
							var message = string.Empty;
							// The inner exception's message is preferred over the wrapper's when
							// one exists.
							if (exception.InnerException == null)
							{
								message = $"Failed activating Customer Display: {exception.Message}";
							}
							else
							{
								message = $"Failed activating Customer Display: {exception.InnerException.Message}";
							}

							_logger.LogError(exception, message);
						}
					}
					catch (FileNotFoundException exception)
					{
						// A missing file is only tolerated for OPOS displays; for any other type
						// it is rethrown to the outer catch and logged there.
						if (posTerminal.CustomerDisplayType == CustomerDisplayType.OPOS)
						{
							if (_logger != null)
							{
								var message = $"Failed initializing POS for .NET Customer Display";
								_logger.LogError(exception, message);
							}
						}
						else
						{
							throw;
						}
					}
				}
			}
			catch (Exception exception)
			{
				LogError(exception, "Initialize");
			}
		}

		public static string CenterMessage(string message)
		{
			var msg = new StringBuilder();
			try
			{
				// Falls back to 20 columns while no device exists.
				var displayWidth = _display == null ? 20 : _display.DisplayWidth;

				if (message.Length >= displayWidth)
				{
					return message.Substring(0, displayWidth);
				}
				else
				{
					// Only left padding is added. For example, width 20 and a 7-character message
					// give (20 - 7 + 1) / 2 = 7 blanks, so an odd remainder puts the extra space
					// on the left. Messages at or over the width are cut to the width instead.
					var totalBlanks = (displayWidth - message.Length + 1) / 2;
					msg.Append(' ', totalBlanks);
					msg.Append(message);
				}
			}
			catch (Exception exception)
			{
				LogError(exception, "CenterMessage");
			}
			return msg.ToString();
		}

		public static string FormatLeftRight(string left, string right)
		{
			var msg = new StringBuilder();
			try
			{
				// Unlike CenterMessage, a reported width of zero also falls back to 20.
				var displayWidth = _display == null || _display.DisplayWidth == 0 ? 20 : _display.DisplayWidth;

				if (left.Length + right.Length > displayWidth)
				{
					// Trims left so the total is one under the width, which keeps a gap before
					// right. For example, with width 20, a 15-character left and an 8-character
					// right, toRemove = 15 + 8 - 20 + 1 = 4, so left becomes 11 and 20 - 19 = 1
					// blank separates them. If right alone fills the width, left is emptied and
					// right is not cut.
					var toRemove = left.Length + right.Length - displayWidth + 1;
					if (toRemove >= left.Length)
					{
						left = string.Empty;
					}
					else
					{
						left = left.Substring(0, left.Length - toRemove);
					}
				}

				msg.Append(left);

				var blanks = displayWidth - (left.Length + right.Length);

				if (blanks > 0)
				{
					msg.Append(' ', blanks);
				}

				msg.Append(right);
			}
			catch (Exception exception)
			{
				LogError(exception, "FormatLeftRight");
			}
			return msg.ToString();
		}

		public static void ClearDisplay()
		{
			if (_display == null)
				return;

			try
			{
				_display.ClearDisplay();
			}
			catch (CustomerDisplayException)
			{
				// Could be our timing is off when closing and device is already closed do nothing
			}
			catch (IOException)
			{
				// Could occur if the device is unplugged
			}
			catch (Exception exception)
			{
				LogError(exception, "ClearDisplay");
			}
		}

		/// <summary>Logs any errors that happen using the _logger ILogger object if not null.</summary>
		/// <param name="exception">Exception to log with the error message.</param>
		/// <param name="callingMethod"></param>
		private static void LogError(Exception exception, [CallerMemberName] string callingMethod = "")
		{
			_logger?.LogError(exception, $"CustomerDisplayManager error in {callingMethod}");
		}

		public static void UpdateDisplay(string upper, string lower)
		{
			if (_display == null)
			{
				return;
			}

			try
			{
				_display.UpdateDisplay(upper, lower);
			}
			catch (CustomerDisplayException)
			{
				// Could be our timing is off when closing and device is already closed do nothing
			}
			catch (IOException)
			{
				// Could occur if the device is unplugged
			}
			catch (Exception exception)
			{
				LogError(exception, "UpdateDisplay");
			}
		}

		public static void ScrollMessage(string message)
		{
			if (_display == null)
			{
				return;
			}

			try
			{
				_display.ScrollMessage(message);
			}
			catch (CustomerDisplayException)
			{
				// Could be our timing is off when closing and device is already closed do nothing
			}
			catch (IOException)
			{
				// Could occur if the device is unplugged
			}
			catch (Exception exception)
			{
				LogError(exception, "ScrollMessage");
			}
		}

		/// <summary>
		/// Closes the device but keeps the reference, so later output calls still go to the closed
		/// device and Initialize does not reopen it.
		/// </summary>
		public static void Terminate()
		{
			if (_display != null)
			{
				try
				{
					_display.Close();
				}
				catch (CustomerDisplayException exception)
				{
					_logger?.LogError(exception, "Failed terminating Customer Display: " + exception?.InnerException?.Message);
				}
				catch (FileNotFoundException exception)
				{
					_logger?.LogError(exception, "Failed terminating POS for .NET Customer Display");
				}
				catch (Exception exception)
				{
					LogError(exception, "Terminate");
				}
			}
		}
	}
}
