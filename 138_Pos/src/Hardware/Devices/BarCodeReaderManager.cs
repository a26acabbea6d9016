/*
 * Builds the terminal's barcode reader from the current ordering terminal's settings and sends
 * each scan to the device manager's barcode broadcast. Initialize resolves a logger factory and
 * creates the reader. It then picks serial port or OPOS name settings according to the terminal's
 * reader type, subscribes OnReadBarCodeData to reads and activates the reader. The reader object
 * is returned even when activation fails or no reader type is set.
 */
using Syrator.Hardware;
using Syrator.Hardware.BarCodeReader;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.Windows;
using System;
using System.Runtime.CompilerServices;

namespace Pos.Hardware.Devices
{
	public static class BarCodeReaderManager
	{
		private static ILogger _logger;
		public static Syrator.Hardware.BarCodeReader.BarCodeReader Initialize()
		{
			var loggerFactory = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>(true);
			_logger = loggerFactory.CreateLogger(typeof(BarCodeReaderManager).Name);
			Syrator.Hardware.BarCodeReader.BarCodeReader barCodeReader = null;

			try
			{
				barCodeReader = new Syrator.Hardware.BarCodeReader.BarCodeReader(loggerFactory);

				var barCodeReaderType = BarCodeReaderType.None;
				var posClientSettings = PosWindowsClient.ClientInterface;

				// A null lookup leaves the type at None, so the reader is returned without
				// settings and without a read handler.
				var orderingTerminal = (OrderingTerminal)posClientSettings.Terminals.GetById(posClientSettings.CurrentTerminalId);
				if (orderingTerminal != null)
				{
					barCodeReaderType = orderingTerminal.BarCodeReaderType;
				}


				if (barCodeReaderType != BarCodeReaderType.None)
				{
					var barCodeReaderSettings = new BarCodeReaderSettings();

					switch (barCodeReaderType)
					{
						case BarCodeReaderType.Serial:
							barCodeReader.SetType(barCodeReaderType, BarCodeReaderModel.Serial);
							barCodeReaderSettings.Port = (uint)orderingTerminal.BarCodeReaderPort;
							break;

						case BarCodeReaderType.OPOS:
							barCodeReader.SetType(BarCodeReaderType.OPOS, BarCodeReaderModel.Opos);
							barCodeReaderSettings.OposName = orderingTerminal.BarCodeReaderName;
							break;

						default:
							break;
					}

					// The handler is attached before ActivateReader, so it stays attached even if
					// activation fails below.
					barCodeReader.OnReadDataEvent += OnReadBarCodeData;

					try
					{
						// Activation failures are shown to the user rather than logged, and they
						// do not stop the method from returning the reader.
						barCodeReader.ActivateReader(barCodeReaderSettings);
					}
					catch (Exception ex)
					{
						PosClientMessageBox.Show(
							string.Format(Syrator.Hardware.BarCodeReader.Properties.Resources.ErrorActivatingBarCode, ex.Message));
					}
				}
			}
			catch (Exception exception)
			{
				LogError(exception, "Error intializing barcode reader");
			}

			return barCodeReader;
		}

		/// <summary>Logs any errors that happen using the _logger ILogger object if not null.</summary>
		/// <param name="exception">Exception to log with the error message.</param>
		/// <param name="message"></param>
		/// <param name="callingMethod"></param>
		private static void LogError(Exception exception, string message = "", [CallerMemberName] string callingMethod = "")
		{
			_logger?.LogError(exception, $"BarCodeReaderManager error in {callingMethod} {message}");
		}

		/// <summary>
		/// this is what we do when we get a barcode read.  We broadcast the barcode event using the BarcodeData.
		/// </summary>
		private static void OnReadBarCodeData(string data)
		{
			try
			{
				// Exceptions from the broadcast are logged together with the scanned data, so they
				// do not propagate back into the reader's read event.
				DeviceManager.BroadcastBarcodeEvent(new BarcodeData(data));
			}
			catch (Exception exception)
			{
				LogError(exception, $"Error: {data}");
			}
		}
	}
}
