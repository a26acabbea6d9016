/*
 * Serial-port transport for EpsonPrinter. Initialize builds the SerialPort from the settings and
 * must run first, because every other member uses _port. SendData buffers output, or, when now is
 * true, opens the port if needed and writes it in 512-byte blocks. Status and drawer queries write
 * a request and read a single reply byte while holding LockObject. An IO or timeout failure closes
 * the port, and a failed status read leaves the byte at 0, which counts as offline.
 */
namespace Syrator.Hardware
{
	using System;
	using System.IO;
	using System.IO.Ports;
	using System.Net.Sockets;
	using System.Threading;
	using Syrator.Net.Sockets;
    using Microsoft.Extensions.Logging;

    class EpsonSerialPrinter : EpsonPrinter
	{
		/// <summary>
		/// 1300 bytes go out as 512, 512 and 276, with a 1 ms sleep after each of the first two
		/// blocks.
		/// </summary>
		const int BlockDelay = 1;
		const int BlockSize = 512;
		SerialPort _port;

		public EpsonSerialPrinter(ILogger logger, PrinterServerType type) : base(logger, type)
		{
		}

		public override bool Close()
		{
			lock (LockObject)
			{
				CloseInternal();
			}
			return true;
		}

		/// <summary>
		/// Status code passes false so that closing does not start another status query from inside
		/// the one already running.
		/// </summary>
		void CloseInternal(bool updateStatus = true)
		{
			// Disconnect from the printer.
			if (_port.IsOpen)
			{
				try
				{
					_port.Close();
				}
				catch (IOException exception)
				{
					LogDiagnostic(exception.Message);
				}
				// The port is closed by now, so the refresh leaves StatusByte at 0 unless status
				// checks are turned off.
				if (updateStatus) UpdateStatusInternal(false);
			}
		}
		/// <summary>
		/// Drawer 2 always reports Closed. For drawer 1, the bit worth 4 in the reply means Open. A
		/// closed port, an IO error or a read that takes longer than 500 ms all report Closed, and
		/// the errors also close the port.
		/// </summary>
		protected override CashDrawerStatus GetDrawerStatus(byte drawer)
		{
			lock (LockObject)
			{
				LogDiagnostic("Retrieving Cash Drawer Status");
				if (drawer == 2)
				{
					// The second drawer is not monitored through this printer.
					return CashDrawerStatus.Closed;
				}

				if ((_port != null) && _port.IsOpen)
				{
					byte[] statusCommand = { 0x10, 0x04, 0x01 };

					try
					{
						_port.Write(statusCommand, 0, statusCommand.Length);
						var response = (byte)_port.ReadByte();
						return ((response & 4) > 0 ? CashDrawerStatus.Open : CashDrawerStatus.Closed);


					}
					catch (IOException)
					{
						CloseInternal();
					}
					catch (TimeoutException)
					{
						CloseInternal();
					}
				}

				return CashDrawerStatus.Closed;
			}
		}
		public override void Initialize(PrinterServerSettings settings)
		{
			_port = new SerialPort()
			{
				PortName = string.Format("COM{0}", settings.ComPort),
				BaudRate = settings.BaudRate,
				DataBits = 8,
				StopBits = StopBits.One,
				Parity = settings.Parity,
				ReadTimeout = 500,
				WriteTimeout = 1000
			};
			DiagnosticName = _port.PortName;
			// DTR and RTS are raised only for RequestToSend handshaking; for other modes they keep
			// the SerialPort defaults.
			if (settings.Handshake == Handshake.RequestToSend)
			{
				_port.DtrEnable = true;
				_port.RtsEnable = true;
			}
			_port.Handshake = settings.Handshake;
		}
		public override bool IsInitialized()
		{
			return _port.IsOpen;
		}
		public override void Open()
		{
			lock (LockObject)
			{
				OpenInternal();
			}
		}
		/// <summary>
		/// The status refresh in finally runs whether Open succeeded or threw. If it succeeded and
		/// the byte read back is zero, PrinterException is thrown and the port stays open.
		/// </summary>
		void OpenInternal(bool updateStatus = true)
		{
			// Connect to the printer.
			if (!_port.IsOpen)
			{
				LogDiagnostic("Opening port");
				try
				{
					_port.Open();
					LogDiagnostic("Port opened");
				}
				catch (ArgumentException exception)
				{
					LogDiagnostic(exception.Message);
					throw new PrinterException(exception);  // Invalid port name.
				}
				catch (IOException exception)
				{
					LogDiagnostic(exception.Message);
					throw new PrinterException(exception);  // Port in use.
				}
				catch (UnauthorizedAccessException exception)
				{
					LogDiagnostic(exception.Message);
					throw new PrinterException(exception);  // Access denied to port.
				}
				finally
				{
					if (updateStatus) UpdateStatusInternal(false);
				}
				if (updateStatus && !Status.IsOnline)
                {
                    LogDiagnostic("Printer not online");
                    throw new PrinterException("Printer not online.");
                }
			}
		}
		public override void SendData(byte[] data, bool now)
		{
			lock (LockObject)
			{
				if (now)
				{
					int position = 0;

					// Sending with now=true opens the port if it is closed; opening also queries
					// status and throws if the printer is offline.
					OpenInternal();

					try
					{
						do
						{
							int count = Math.Min(BlockSize, data.Length - position);
							_port.Write(data, position, count);
							position += count;

							// Prevent serial port overflow.
							// Wait 1ms per 512 bytes.
							if (position < data.Length) Thread.Sleep(BlockDelay);
						}
						while (position < data.Length);
					}
					catch (TimeoutException exception)
					{
						CloseInternal();
						throw new PrinterException(exception);
					}
				}
				else
				{
					if (data.Length > 0)
					{
						WriteToBuffer(data);
					}
				}
			}
		}
		public override void UpdateStatus()
		{
			lock (LockObject)
			{
				UpdateStatusInternal(true);
			}
		}
		/// <summary>
		/// With open true, a failed open is caught and the port is closed, so the query is skipped
		/// and the byte stays 0. The reply is stored exactly as read, with no masking.
		/// </summary>
		void UpdateStatusInternal(bool open)
		{
			LogDiagnostic("Updating status");
			if (!PerformStatusCheck)
			{
				Status.StatusByte = 1;
				return;
			}
			Status.StatusByte = 0;
			if (open)
			{
				try
				{
					OpenInternal(false);
				}
				catch (PrinterException)
				{
					CloseInternal(false);
				}
			}
			if (_port.IsOpen)
			{
				LogDiagnostic("Querying status");
				byte[] statusCommand = { 0x1B, 0x10, 0x04, 0x02 };

				try
				{
					_port.Write(statusCommand, 0, statusCommand.Length);
					Status.StatusByte = (byte)_port.ReadByte();
				}
				catch (IOException exception)
				{
					LogDiagnostic(exception.Message);
					CloseInternal(false);
				}
				catch (TimeoutException exception)
				{
					LogDiagnostic(exception.Message);
					CloseInternal(false);
				}
			}
			LogDiagnostic("Status = " + Status.StatusByte.ToString());

			Status.StatusTime = DateTime.Now;
		}
	}
}
