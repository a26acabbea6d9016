using System;
using System.IO;
using System.Runtime.CompilerServices;
using Syrator.Hardware;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.Settings;
using Pos.Windows;

namespace Pos.Hardware.Devices
{
		/// <summary>
		/// Static class that will manage the creation and interaction with a Coin Dispenser
		/// </summary>
		public static class CoinDispenserManager
		{
			#region Initialization/Termination Methods

			/// <summary>
			/// Performs the needed operations to initialize the coin dispensers
			/// </summary>
			public static void Initialize(LocationSettings locationSettings, ILogger logger, int terminalId)
			{
				try
				{
					// A second call is a no-op while a dispenser exists; Terminate clears it so a
					// later call can set it up again.
					if (_dispenser != null)
					{
						return;
					}

					RegisterTerminal currentTerminal = locationSettings.Terminals.GetById(terminalId) as RegisterTerminal;
					if (currentTerminal == null || currentTerminal.CoinDispenserType == CoinDispenserType.None)
					{
						return;
					}

					_logger = logger;
					CoinDispenserSettings settings = new CoinDispenserSettings();

					try
					{
						// Only the OPOS type creates a device; any other non-None type leaves the
						// dispenser null and the Initialize call below throws, which the outer
						// catch logs.
						if (currentTerminal.CoinDispenserType == CoinDispenserType.OPOS)
						{
							_dispenser = new OposCoinDispenser();
							settings.Location = currentTerminal.CoinDispenserName;
						}

						_dispenser.Initialize(settings);
						_dispenser.Open();
					}
					catch (CoinDispenserException cde)
					{
						string errorMessage = string.Empty;
						if (cde.InnerException == null)
						{
							errorMessage = "Failed activating Coin Dispenser: " + cde.Message;
						}
						else
						{
							// The inner exception carries the device-level cause when present, so
							// it replaces the wrapper's message.
							errorMessage = "Failed activating Coin Dispenser: " + cde.InnerException.Message;
						}

						LogError(cde, errorMessage);
					}
					catch (FileNotFoundException fne)
					{
						// A missing file is expected only when the OPOS runtime is absent; for
						// other types it goes to the outer catch.
						if (currentTerminal.CoinDispenserType == CoinDispenserType.OPOS)
						{
							LogError(fne, "Failed initializing OPOS Coin Dispenser");
						}
						else
						{
							throw;
						}
					}
				}
				catch (Exception exc)
				{
					LogError(exc);
				}
			}
			#endregion

			#region Public Methods

			/// <summary>
			/// Throws nothing: with no dispenser configured the null dereference is caught and
			/// logged.
			/// </summary>
			public static void DispenseChange(int amount)
			{
				try
				{
					_dispenser.DispenseChange(amount);
				}
				catch (Exception exc)
				{
					LogError(exc);
				}
			}

			/// <summary>
			/// Simply returns true if the actual device is configured or false if it is not.
			/// </summary>		
			public static bool IsCoinDispenserConfigured()
			{
				try
				{
					return _dispenser != null;
				}
				catch (Exception exc)
				{
					LogError(exc);
					return false;
				}
			}

			/// <summary>
			/// Logs the given error using the ErrorLogger.
			/// </summary>			
			/// <param name="exception">An exception containing detailed information about the error.</param>
			/// <param name="message">A user friendly message explaining where the error occurred (Optional).</param>
			/// <param name="callingMethod">Parameter automatically set to the calling method's name.</param>	
			private static void LogError(Exception exception, string message = "", [CallerMemberName] string callingMethod = "")
			{
				_logger?.LogError(exception, $"CoinDispenserManager error in {callingMethod} {message}");
			}

			public static void Terminate()
			{
				try
				{
					if (_dispenser != null)
					{
						_dispenser.Close();
						// Clearing the field lets Initialize run again.
						_dispenser = null;
					}
				}
				catch (Exception exc)
				{
					LogError(exc);
				}
			}
			#endregion

			#region Private Instance Fields

			private static CoinDispenserServer _dispenser;
			private static ILogger _logger;
			#endregion
		}
}
