/*
 * Serial transport for the Delphi core driver. Initialize builds a SerialPort named from the
 * configured COM number with fixed 9600 baud, 8 data bits, one stop bit, no parity and set
 * timeouts; Open or Initialize must run before Close or IsInitialized, which read the port. Open,
 * Close and SendData share one lock so writes and connection changes never interleave. SendData
 * either writes at once in 512-byte blocks or hands the bytes to the base class buffer.
 */
using Microsoft.Extensions.Logging;
using System;
using System.IO.Ports;
using System.Threading;

namespace Hardware.OrderConfirmationDisplay.Delphi
{
	public class DelphiSerialOrderConfirmationDisplay : DelphiOrderConfirmationCore
	{
		private const int BlockDelay = 1; // milliseconds

		private const int BlockSize = 512;

		private readonly object _lockObject = new object();
		private SerialPort _port;

		public DelphiSerialOrderConfirmationDisplay(ILogger logger) : base(logger)
		{
		}

		/// <summary>Close connection to the OCB device</summary>
		public override bool Close()
		{
			lock (_lockObject)
			{
				CloseInternal();
			}
			return true;
		}

		/// <summary>Close connection to the OCB device</summary>
		private void CloseInternal()
		{
			// Requires Initialize to have created _port.
			if (_port.IsOpen)
			{
				_port.Close();
			}
		}

		public override void Initialize(Syrator.Hardware.OrderConfirmationDisplaySettings settings)
		{
			_port = new SerialPort
			{
				PortName = string.Format("COM{0}", settings.ComPort),
				BaudRate = 9600,
				DataBits = 8,
				StopBits = StopBits.One,
				Parity = Parity.None,
				ReadTimeout = 500,
				WriteTimeout = 1000,
				Handshake = Handshake.None
			};
			DiagnosticName = _port.PortName;
			Logger?.LogInformation($"DelphiSerialOrderConfirmationDisplay - initialized \n COMPort - {_port.PortName}, " +
				$"BaudRate - {_port.BaudRate} - DataBits - {_port.DataBits} - ReadTimeout - {_port.ReadTimeout}" +
				$"WriteTimeout - {_port.WriteTimeout}");
		}

		public override bool IsInitialized()
		{
			return _port.IsOpen;
		}

		/// <summary>Open connection to the OCB device</summary>
		public override void Open()
		{
			lock (_lockObject)
			{
				OpenInternal();
			}
		}

		/// <summary>Open connection to the OCB device</summary>
		private void OpenInternal()
		{
			if (!_port.IsOpen)
			{
				_port.Open();
			}
		}

		public override void SendData(byte[] data, bool now)
		{
			lock (_lockObject)
			{
				if (now)
				{
					int offset = 0;
					// Reopens the port if it was closed, so a send after a timeout reconnects.
					OpenInternal();
					try
					{
						do
						{
							// 1200 bytes go out as 512, 512 and 176, with a 1 ms pause between
							// blocks.
							int blockSize = Math.Min(BlockSize, data.Length - offset);
							_port.Write(data, offset, blockSize);
							offset += blockSize;
							if (offset < data.Length) // more blocks to write, wait to have some room in the buffer
							{
								Thread.Sleep(BlockDelay);
							}
						} while (offset < data.Length);
					}
					catch (TimeoutException exc)
					{
						// The port is closed before the wrapped exception is thrown, so the next
						// immediate send reopens it.
						CloseInternal();
						throw new Syrator.Hardware.OrderConfirmationDisplayException(exc);
					}
				}
				else if (data.Length > 0)
				{
					// Data sent without now is buffered by the base class, and empty data is
					// ignored.
					LogDiagnostic("Buffering " + data.Length.ToString() + " bytes");
					WriteToBuffer(data);
				}
			}
		}
	}
}
