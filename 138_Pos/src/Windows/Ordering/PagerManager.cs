/*
 * Builds the on-premise pager transmitter from the system paging options and initializes it.
 * Initialize returns null when paging is off, or when this terminal is not the configured one and
 * the interface type is not PosClient. Otherwise CreatePagerTransmitter picks the HME or LRS
 * transmitter, and GetPagerConnectionProperties fills its settings: an IP address for HME, and
 * serial port, baud rate, handshake and parity for LRS. Unsupported enum values throw
 * NotSupportedException, which Initialize logs. Initialize must resolve the logger factory before
 * CreatePagerTransmitter uses it.
 */
using Syrator.Hardware.Pager;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Pos.Hardware.Properties;
using Pos.State;
using System;
using System.IO.Ports;
using System.Runtime.CompilerServices;

namespace Pos.Windows.Ordering
{
	public static class PagerManager
	{
		private static ILoggerFactory _loggerFactory;
		private static ILogger _logger;

		/// <summary>
		/// Both properties return the same client interface object, seen either as a data set or as
		/// location settings.
		/// </summary>
		private static DataSet DataSet => PosWindowsClient.ClientInterface;
		private static Pos.Settings.LocationSettings Settings => PosWindowsClient.ClientInterface;

		private static IPagerTransmitter CreatePagerTransmitter(OnPremisePagingOptions onPremisePagingOptions)
		{
			IPagerTransmitter result = null;
			// Settings are built before the type switch, so an unsupported type already throws
			// from GetPagerConnectionProperties.
			var pagerSettings = GetPagerConnectionProperties(onPremisePagingOptions);
			switch (onPremisePagingOptions.Type)
			{
				case OnPremisePagingType.Hme:
				{
					result = new HmePagerTransmitter(pagerSettings, _loggerFactory.CreateLogger<HmePagerTransmitter>());
				}
				break;
				case OnPremisePagingType.Lrs:
				{
					result = new LrsSerialPagerTransmitter(pagerSettings, _loggerFactory.CreateLogger<LrsSerialPagerTransmitter>());
				}
				break;
				default:
					throw new NotSupportedException();
			}
			return result;
		}

		private static Handshake GetHandshake(OnPremisePagingHandshake onPremisePagingHandshake)
		{
			var result = Handshake.None;

			// Only these four handshakes are accepted. Any other value throws.
			switch (onPremisePagingHandshake)
			{
				case OnPremisePagingHandshake.NoHandshake:
					result = Handshake.None;
					break;

				case OnPremisePagingHandshake.RequestToSend:
					result = Handshake.RequestToSend;
					break;

				case OnPremisePagingHandshake.RequestToSendXOnXOff:
					result = Handshake.RequestToSendXOnXOff;
					break;

				case OnPremisePagingHandshake.XOnXOff:
					result = Handshake.XOnXOff;
					break;

				default:
					throw new NotSupportedException();
			}
			return result;
		}

		private static Syrator.Hardware.PagerSettings GetPagerConnectionProperties(OnPremisePagingOptions onPremisePagingOptions)
		{
			Syrator.Hardware.PagerSettings result = null;
			switch (onPremisePagingOptions.Type)
			{
				case OnPremisePagingType.Hme:
					result = new Syrator.Hardware.PagerSettings()
					{
						Address = onPremisePagingOptions.IPAddress
					};
					break;
				case OnPremisePagingType.Lrs:
					result = new Syrator.Hardware.PagerSettings()
					{
						BaudRate = onPremisePagingOptions.BaudRate.Value,
						ComPort = (int)onPremisePagingOptions.ComPort.Value,
						Handshake = GetHandshake(onPremisePagingOptions.Handshake.Value),
						Parity = GetParity(onPremisePagingOptions.Parity.Value)
					};
					break;
				default:
					throw new NotSupportedException();
			}
			return result;
		}

		private static Parity GetParity(OnPremisePagingParity onPremisePagingParity)
		{
			var result = Parity.None;

			switch (onPremisePagingParity)
			{
				case OnPremisePagingParity.Even:
					result = Parity.Even;
					break;
				case OnPremisePagingParity.None:
					result = Parity.None;
					break;
				case OnPremisePagingParity.Odd:
					result = Parity.Odd;
					break;
				default:
					throw new NotSupportedException();
			}
			return result;
		}

		public static IPagerTransmitter Initialize()
		{
			IPagerTransmitter result = null;
			try
			{
				_loggerFactory = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>(true);
				_logger = _loggerFactory.CreateLogger(typeof(PagerManager));

				var onPremisePagingOptions = Settings.Options.System.OnPremisePaging;
				if (onPremisePagingOptions.Type == OnPremisePagingType.None)
					return result;

				// Skipping needs both conditions: a terminal that is not the configured one still
				// creates a transmitter when the interface type is PosClient.
				if (onPremisePagingOptions.TerminalId != PosWindowsClient.ClientInterface.CurrentTerminalId
					&& onPremisePagingOptions.InterfaceType != OnPremisePagingInterfaceType.PosClient)
					return result;

				result = CreatePagerTransmitter(onPremisePagingOptions);
				// If this call throws, the transmitter already assigned to result is still
				// returned after the catch.
				result.Initialize();
			}
			catch (PagerException exception)
			{
				// A PagerException is logged and also shown to the user with the
				// initialization-failed text appended; other exceptions are only logged.
				var logger = _loggerFactory?.CreateLogger(typeof(PagerManager));
				logger?.LogError(exception, "PagerManager error during initialization");
				PosClientMessageBox.Show(exception.Message + "\n\n" + Pos.Hardware.Properties.Resources.PagerTransmitterInitializationFailed);
			}
			catch (Exception exception)
			{
				LogError(exception, "Initialize");
			}
			return result;
		}

		private static void LogError(Exception exception, [CallerMemberName] string callingMethod = "")
		{
			_logger?.LogError(exception, $"PagerManager error in {callingMethod}");

		}
	}
}
