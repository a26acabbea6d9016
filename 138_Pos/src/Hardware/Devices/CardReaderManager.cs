/*
 * Builds the magnetic stripe reader for the current terminal and sends every swipe it reports to
 * DeviceManager. Initialize reads the reader type from the current terminal's settings, configures
 * the reader for that type, attaches OnReadMSRData and activates it. When no terminal is found or
 * the type is None, the reader comes back unconfigured and unactivated.
 */
using System;
using Syrator.Hardware;
using Syrator.Hardware.Msr;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.Settings;
using Pos.Windows;

namespace Pos.Hardware.Devices
{
	using ServiceProvider = Syrator.Services.ServiceProvider;

		/// <summary>
		/// Static class that will manage the creation and interaction with a Card Reader
		/// </summary>
		public static class CardReaderManager
		{
			private static ILogger _logger;

			/// <summary>
			/// Performs the needed operations to initialize the card readers
			/// </summary>
			public static MagStripeReader Initialize()
			{
				ILoggerFactory loggerFactory = ServiceProvider.Instance.ResolveInstance<ILoggerFactory>();
				_logger = loggerFactory.CreateLogger(nameof(CardReaderManager));
				MagStripeReader msr = new MagStripeReader(loggerFactory.CreateLogger<MagStripeReader>());
				MagStripeType type = MagStripeType.None;
				ClientInterface client = PosWindowsClient.ClientInterface;
				// A null lookup result passes through the cast as null, and the check below then
				// leaves the type as None.
				var orderingTerminal = (OrderingTerminal)client.Terminals.GetById(client.CurrentTerminalId);
				if (orderingTerminal != null)
				{
					type = orderingTerminal.MagStripeReaderType;
				}

				if (type != MagStripeType.None)
				{
					try
					{
						MagStripeSettings settings = new MagStripeSettings();
						switch (type)
						{
							case MagStripeType.Wedge:
								msr.SetType(MagStripeType.Wedge, MagStripeModel.Unknown);
								// Wedge readers also get a KeyboardMsr that feeds
								// DeviceManager.BroadcastMagStripeEvent directly.
								DeviceManager.HookKeyboardMSR();
								break;
							case MagStripeType.Serial:
								msr.SetType(type, MagStripeModel.SwipeSense);
								settings.Port = (uint)orderingTerminal.MagStripeReaderPort;
								break;
							case MagStripeType.OPOS:
								msr.SetType(MagStripeType.OPOS, MagStripeModel.Unknown);
								settings.OposName = orderingTerminal.MagStripeReaderName;
								break;
							case MagStripeType.HID:
								msr.SetType(MagStripeType.HID, MagStripeModel.Unknown);
								break;
						}

						// The handler is attached before ActivateReader, so reads that come in as
						// soon as the reader is active are not missed.
						msr.OnReadDataEvent += OnReadMSRData;
						msr.ActivateReader(settings);
					}
					catch (Exception exc)
					{
						_logger?.LogError(exc, "CardReaderManager error during initialization");
						// After a failure the message is shown and the reader object is still
						// returned, even though it may not be active.
						PosClientMessageBox.Show(string.Format(Syrator.Hardware.Msr.Properties.Resources.ErrorActivatingCardReader, exc.Message));
					}
				}

				return msr;
			}

			/// <summary>
			/// Wraps the three tracks as they come and passes them to the subscriber on top of
			/// DeviceManager's stack.
			/// </summary>
			private static void OnReadMSRData(string track1, string track2, string track3)
			{
				DeviceManager.BroadcastMagStripeEvent(new MagStripeData(track1, track2, track3));
			}
		}
}
