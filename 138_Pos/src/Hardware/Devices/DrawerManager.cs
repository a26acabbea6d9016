/*
 * Manages the current terminal's cash drawers: opening them, checking whether they are open, and
 * passing their status changes on to DeviceManager. Initialize creates a device server for each
 * non-deleted drawer of the terminal and keeps only the drawers that open, keyed by Id.
 * PrinterInterface drawers get no server and are driven through their printer in the printer map.
 * OpenDrawer sends the command on a background task; for compulsory drawers it shows a
 * CloseDrawerWindow, blocks until the command finishes and polls the status. Initialize must run
 * before the lookup methods, since the drawer map is null until then.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Syrator.Hardware;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Pos.Settings;
using Pos.Windows;

namespace Pos.Hardware.Devices
{
		/// <summary>
		/// Static class that will manage the creation and interaction with a cash drawer device when POS is at the client.
		/// </summary>
		public static class DrawerManager
		{
			/// <summary>
			/// Together with the retry count, the open check polls up to 5 times, 100 ms apart, for
			/// a wait of about 500 ms.
			/// </summary>
			private const int IsDrawerOpenMillisecondsTimeout = 100;
			private const int IsDrawerOpenRetryCount = 5;
			/// <summary>
			/// Holds only drawers that initialized and opened, keyed by drawer Id, not by drawer
			/// number.
			/// </summary>
			private static Dictionary<int, ClientCashDrawer> _clientCashDrawers;
			/// <summary>
			/// Set only after the whole loop in Initialize completes, so an exception that escapes
			/// the loop lets OpenDrawer retry initialization.
			/// </summary>
			private static bool _cashDrawersInitialized;
			/// <summary>
			/// Keyed by printer Id; each Initialize call replaces it, even when the drawers are
			/// already set up.
			/// </summary>
			private static Dictionary<int, IClientPrinter> _clientPrinters;
			private static ILogger _logger;

			public static ClientCashDrawer GetClientCashDrawer(byte drawerNumber)
			{
				// Returns null when no kept drawer of this terminal has the number, for example
				// one that failed to open.
				return (from drawer in _clientCashDrawers.Values
					where drawer.TerminalId == PosWindowsClient.ClientInterface.CurrentTerminalId
					where drawer.DrawerNumber == drawerNumber
					select drawer).FirstOrDefault();
			}

			/// <summary>
			/// Shows at most one message per stop. Offline, door-open, paper-out and non-printer
			/// exceptions show their message and end the loop, while each other PrinterException is
			/// logged and shown and the loop goes on.
			/// </summary>
			private static void HandleOpenDrawerAggregateException(AggregateException aggregateException, byte drawerNumber)
			{
				foreach (Exception exc in aggregateException.InnerExceptions)
				{
					if (exc is PrinterOfflineException)
					{
						PosClientMessageBox.Show(Properties.Resources.ErrorOpeningCashDrawerPrinterOffline);
						break;
					}

					if (exc is PrinterDoorOpenException)
					{
						PosClientMessageBox.Show(Properties.Resources.ErrorOpeningCashDrawerPrinterDoorOpen);
						break;
					}

					if (exc is PrinterPaperOutException)
					{
						PosClientMessageBox.Show(Properties.Resources.ErrorOpeningCashDrawerPrinterOutOfPaper);
						break;
					}

					if (exc is PrinterException)
					{
						// Falls back to the inner exception's message when the outer one is empty;
						// this can still be null.
						string exceptionMessage = string.IsNullOrEmpty(exc.Message) ? exc.InnerException?.Message : exc.Message;
						string logMessage = $"ID '{drawerNumber}' - {exceptionMessage}";
						LogError(exc, $"PrinterException opening Cash Drawer, {logMessage}");
						PosClientMessageBox.Show(Properties.Resources.ErrorOpeningCashDrawerPrinterCommunication);
					}
					else
					{
						string logMessage = string.Format(Properties.Resources.ExceptionOpeningCashDrawer, drawerNumber, exc.Message);
						LogError(exc, logMessage);
						string message = $"{Properties.Resources.ErrorOpeningCashDrawer}\n\n{Properties.Resources.UnexpectedError}";
						PosClientMessageBox.Show(message);
						break;
					}
				}
			}

			/// <summary>
			/// Initializes all cash drawers configured at this location.
			/// </summary>
			/// <param name="clientPrinters">Collection of printers</param>
			public static void Initialize(Dictionary<int, IClientPrinter> clientPrinters)
			{
				_clientPrinters = clientPrinters;
				// Later calls only refresh the printer map.
				if (!_cashDrawersInitialized)
				{
					try
					{
						_logger = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>().CreateLogger(typeof(DrawerManager));
						LogDiagnostic("Initializing cash drawers");
						ClientInterface client = PosWindowsClient.ClientInterface;
						// Printer Ids whose status event is already hooked, so a printer shared by
						// several drawers raises each status change once.
						HashSet<int> initializePrintersDrawer = new HashSet<int>();

						// Rebuilt on each attempt, so drawers kept by an earlier failed attempt
						// are dropped.
						_clientCashDrawers = new Dictionary<int, ClientCashDrawer>();
						foreach (CashDrawer drawer in client.CashDrawers.Values)
						{

							if (drawer.IsDeleted || drawer.TerminalId != client.CurrentTerminalId)
							{
								continue;
							}

							ClientCashDrawer clientDrawer = new ClientCashDrawer
							{
								DrawerNumber = drawer.DrawerNumber,
								Id = drawer.Id,
								IsCompulsory = drawer.IsCompulsory,
								LogicalName = drawer.LogicalName,
								PrinterId = drawer.PrinterId,
								TerminalId = drawer.TerminalId,
								Type = drawer.Type
							};

							CashDrawerSettings settings = new CashDrawerSettings
							{
								LogicalName = drawer.LogicalName,
								Number = drawer.DrawerNumber
							};
							LogDiagnostic($"Creating new {drawer.Type} drawer");
							// PrinterInterface drawers match no case and keep a null Server.
							switch (drawer.Type)
							{
								case DrawerType.OPOS:
									clientDrawer.Server = new OposCashDrawer();
									break;
								case DrawerType.PosForDotNet:
									clientDrawer.Server = new PosForDotNetCashDrawer();
									break;
								case DrawerType.Serial:
									clientDrawer.Server = new SerialCashDrawer();
									settings.ComPort = (int)drawer.PortNumber;
									break;
							}

							try
							{
								LogDiagnostic("Initializing cash drawer");
								clientDrawer.Initialize(settings);
								// Only compulsory drawers subscribe to status changes; the others
								// are never reported to DeviceManager.
								if (drawer.IsCompulsory)
								{
									if (drawer.Type == DrawerType.PrinterInterface)
									{
										//Only subscribe to printer status for cash drawers if it is the first drawer for the printer
										if (!initializePrintersDrawer.Contains(drawer.PrinterId))
										{
											if (_clientPrinters.TryGetValue(drawer.PrinterId, out IClientPrinter bu200Client))
											{
												bu200Client.CashDrawerStatusChanged += OnCashDrawerStatusChanged;
											}
											
											// Recorded even when the printer is missing from the
											// map, so later drawers on that printer do not retry
											// the lookup.
											initializePrintersDrawer.Add(drawer.PrinterId);
										}
									}
									else
									{
										clientDrawer.Server.OnCashDrawerStatusChangeEvent += OnCashDrawerStatusChanged;
									}
								}
							}
							catch (CashDrawerException cde)
							{
								string errorMessage = "Failed Initializing Cash Drawer: " + cde.Message;
								LogError(cde, errorMessage);
								// Skips Open, so the drawer is left out of the map.
								continue;
							}
							catch (FileNotFoundException fne)
							{
								if (drawer.Type == DrawerType.PosForDotNet)
								{
									string errorMessage = "Failed initializing POS for .NET Cash Drawer";
									LogError(fne, errorMessage);
									continue;
								}

								// For any other type the exception reaches the outer catch, which
								// ends the loop and leaves the initialized flag false.
								throw;
							}

							LogDiagnostic("Opening drawer communications");
							try
							{
								clientDrawer.Open();
								// A drawer is added only after Open succeeds; a duplicate Id makes
								// Add throw, which the outer catch handles and which stops the
								// loop.
								_clientCashDrawers.Add(clientDrawer.Id, clientDrawer);
							}
							catch (CashDrawerException cde)
							{
								LogError(cde, $"Failed opening Cash Drawer '{clientDrawer.Name}'");
							}
						}
						LogDiagnostic("Drawers intialized");
						_cashDrawersInitialized = true;
					}
					catch (Exception exc)
					{
						LogError(exc);
					}
				}
			}

			private static void OnCashDrawerStatusChanged(byte drawer, CashDrawerStatus status)
			{
				ClientInterface client;
				try
				{
					client = PosWindowsClient.ClientInterface;
					// Matches by drawer number among this terminal's non-deleted configured
					// drawers; the first match wins.
					CashDrawer cashDrawer = client.CashDrawers.Values.FirstOrDefault(i => !i.IsDeleted 
																						  && i.TerminalId == client.CurrentTerminalId 
																						  && i.DrawerNumber == drawer);
					//from vfp:
					//Starting with printer firmware 1.6.7 the status of the cash drawer are inverted in non compulsory cash drawers.
					//0 means closed
					//1 means open
					bool isCompulsory = false;
					if (cashDrawer != null)
					{
						// Low-phase printer drawers report their status inverted, so it is
						// flipped: a Closed report is passed on as Open.
						if (cashDrawer.Type == DrawerType.PrinterInterface && cashDrawer.OpenStatusPhase == OpenStatusPhase.Low)
						{
							status = status == CashDrawerStatus.Closed ? CashDrawerStatus.Open : CashDrawerStatus.Closed;
						}

						// With no configured match, the status passes through unchanged and the
						// drawer counts as not compulsory.
						isCompulsory = cashDrawer.IsCompulsory;
					}

					DeviceManager.BroadcastCashDrawerStatusChangedEvent(new CashDrawerStatusChange(drawer, isCompulsory, (int)status));
				}
				catch (Exception exc)
				{
					LogError(exc);
				}
			}

			/// <summary>
			/// Logs the given message.
			/// </summary>			
			/// <param name="message">A user friendly message about the event.</param>
			/// <param name="callingMethod">Parameter automatically set to the calling method's name.</param>	
			private static void LogDiagnostic(string message, [CallerMemberName]  string callingMethod = "")
			{
				_logger?.LogDebug($"DrawerManager in {callingMethod} {message}");
			}

			/// <summary>
			/// Logs the given error using the ErrorLogger.
			/// </summary>			
			/// <param name="exception">An exception containing detailed information about the error.</param>
			/// <param name="message">A user friendly message explaining where the error occurred (Optional).</param>
			/// <param name="callingMethod">Parameter automatically set to the calling method's name.</param>	
			private static void LogError(Exception exception, string message = "", [CallerMemberName]  string callingMethod = "")
			{
				_logger?.LogError(exception, $"DrawerManager error in {callingMethod} {message}");
			}

			/// <summary>
			/// Returns true if the cash drawer with the given drawer number is open and false otherwise.
			/// </summary>
			/// <param name="drawerNumber"></param>
			internal static bool IsDrawerOpen(byte drawerNumber)
			{
				ClientInterface client = PosWindowsClient.ClientInterface;
				ClientCashDrawer drawer = GetClientCashDrawer(drawerNumber);
				if (drawer == null)
				{
					return false;
				}

				// Uses the configured type; a non-printer drawer without a server cannot be
				// queried and counts as closed.
				if (client.CashDrawers.GetById(drawer.Id).Type != DrawerType.PrinterInterface && drawer.Server == null)
				{
					return false;
				}

				bool isDrawerOpen = false;
				if (drawer.TerminalId == PosWindowsClient.ClientInterface.CurrentTerminalId && drawer.DrawerNumber == drawerNumber)
				{
					try
					{
						switch (drawer.Type)
						{
							case DrawerType.OPOS:
							case DrawerType.PosForDotNet:
							case DrawerType.Serial:
								isDrawerOpen = drawer.IsDrawerOpen();
								break;
							case DrawerType.PrinterInterface:
								// For printer drawers a missing or null printer counts as closed.
								if (_clientPrinters.TryGetValue(drawer.PrinterId, out IClientPrinter bu200Client))
								{
									isDrawerOpen = bu200Client?.IsDrawerOpen(drawerNumber) ?? false;
								}

								break;
						}
					}
					catch (Exception exc)
					{
						// Any failure while querying is logged and reported as closed.
						LogError(exc, $"Exception checking Cash Drawer Status, ID '{drawerNumber}' - {exc.Message}");
					}
				}

				return isDrawerOpen;
			}

			private static bool OpenDrawer(ClientCashDrawer drawer)
			{
				switch (drawer.Type)
				{
					case DrawerType.OPOS:
					case DrawerType.PosForDotNet:
					case DrawerType.Serial:
						drawer.OpenDrawer();
						break;
					case DrawerType.PrinterInterface:
						if (_clientPrinters.TryGetValue(drawer.PrinterId, out IClientPrinter printer) && printer != null)
						{
							printer.OpenDrawer(drawer.DrawerNumber);
						}

						break;
				}

				// The result is the status read right after the command, which can still be closed
				// if the drawer is slow to open.
				return IsDrawerOpen(drawer.DrawerNumber);
			}

			public static bool OpenDrawer(PosMainWindow window, byte drawerNumber, string message)
			{
				bool drawerOpened = false;
				// Retries setup lazily when an earlier Initialize did not complete.
				if (!_cashDrawersInitialized)
				{
					LogDiagnostic("Attempting to re-initialize drawers");
					Initialize(_clientPrinters);
				}

				ClientInterface client = PosWindowsClient.ClientInterface;

				try
				{
					ClientCashDrawer drawer = GetClientCashDrawer(drawerNumber);

					if (drawer == null || drawer.DrawerNumber != drawerNumber || drawer.TerminalId != client.CurrentTerminalId)
					{
						return false;
					}

					if (client.CashDrawers.GetById(drawer.Id).Type != DrawerType.PrinterInterface && drawer.Server == null)
					{
						return false;
					}

					CloseDrawerWindow closeDrawerWindow = null;
					// Only compulsory drawers get a close prompt; an empty message falls back to
					// the default resource text.
					if (drawer.IsCompulsory)
					{
						if (string.IsNullOrEmpty(message))
						{
							message = Properties.Resources.CloseCashDrawer;
						}

						closeDrawerWindow = new CloseDrawerWindow
						{
							Owner = window,
							Message = message
						};
					}

					// The task writes the captured drawerOpened flag as well as returning it, and
					// the rest of the method reads that flag.
					Task<bool> task = Task.Factory.StartNew(() => drawerOpened = OpenDrawer(drawer));
					if (!drawer.IsCompulsory)
					{
						// Non-compulsory drawers are not awaited; faults are handled on the
						// calling thread's synchronization context, so this path must be called
						// from a thread that has one, such as the UI thread.
						task.ContinueWith(i => HandleOpenDrawerAggregateException(i.Exception, drawer.DrawerNumber),
							CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.FromCurrentSynchronizationContext());
					}
					else
					{
						if (closeDrawerWindow != null)
						{
							closeDrawerWindow.Topmost = true;
							closeDrawerWindow.Show();
						}
						try
						{
							// Blocks the calling thread until the command and the first status
							// read finish; faults surface here wrapped in an AggregateException.
							task.Wait();
						}
						catch (AggregateException aggregateException)
						{
							HandleOpenDrawerAggregateException(aggregateException, drawer.DrawerNumber);
						}

						//Sometimes the drawer does not open immediately when the open drawer command is sent
						if (!drawerOpened)
						{
							// Gives the drawer about 500 ms more to report open before giving up.
							drawerOpened = WaitForDrawerToOpen(drawerNumber);

							if (!drawerOpened)
							{
								// The prompt is closed only when the drawer never reported open;
								// when it opened, the prompt stays shown.
								closeDrawerWindow.Close();
							}
						}

						// Brings the owner window back to the front after the top-most prompt was
						// shown.
						window.Activate();
					}
				}
				catch (Exception exc)
				{
					LogError(exc);
				}

				return drawerOpened;
			}

			/// <summary>
			/// Performs the needed operations to properly close the connection with all configured cash drawers. Should call this method every time POS closes.
			/// </summary>
			public static void Terminate()
			{
				try
				{
					if (_clientCashDrawers != null)
					{
						// Mirrors Initialize: each printer's status handler is removed only once,
						// however many drawers share that printer.
						HashSet<int> terminatedPrinters = new HashSet<int>();
						foreach (ClientCashDrawer drawer in _clientCashDrawers.Values)
						{
							if (drawer.TerminalId != PosWindowsClient.ClientInterface.CurrentTerminalId)
							{
								continue;
							}

							if (drawer.IsCompulsory)
							{
								switch (drawer.Type)
								{
									case DrawerType.OPOS:
									case DrawerType.PosForDotNet:
									case DrawerType.Serial:
										if (drawer.Server != null)
										{
											drawer.Server.OnCashDrawerStatusChangeEvent -= OnCashDrawerStatusChanged;
										}

										break;
									case DrawerType.PrinterInterface:
										//Only unsubscribe from printer status for cash drawers if it is the last drawer for the printer
										if (!terminatedPrinters.Contains(drawer.PrinterId))
										{
											if (_clientPrinters.TryGetValue(drawer.PrinterId, out IClientPrinter bu200Client))
											{
												bu200Client.CashDrawerStatusChanged -= OnCashDrawerStatusChanged;
											}
											terminatedPrinters.Add(drawer.PrinterId);
										}

										break;
								}
							}

							LogDiagnostic("Closing drawer communications");
							// Every kept drawer of this terminal is closed, but the map and the
							// initialized flag stay as they are, so a later Initialize call does
							// nothing.
							drawer.Close();
						}
					}
				}
				catch (Exception exc)
				{
					LogError(exc);
				}
			}

			private static bool WaitForDrawerToOpen(byte drawerNumber)
			{
				bool drawerOpened = false;
				for (int i = 0; i < IsDrawerOpenRetryCount; i++)
				{
					// Sleeps before each check, so even the first check waits 100 ms; polling
					// stops at the first check that reports open.
					Thread.Sleep(IsDrawerOpenMillisecondsTimeout);
					drawerOpened = IsDrawerOpen(drawerNumber);
					if (drawerOpened)
					{
						break;
					}
				}

				return drawerOpened;
			}
		}
}
