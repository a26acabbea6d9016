/*
 * TCP transport for EpsonPrinter on port 9100. OpenInternal connects with a 500 ms limit, opens
 * the stream and queries status, throwing PrinterException if the byte read back is zero. SendData
 * with now=true connects if needed, refuses a status byte of 0xff, and after an IOException
 * reconnects and tries once more. CloseInternal drops both the client and the stream and then
 * refreshes status, which leaves StatusByte at 0. UpdateStatusRetry, which the base calls from
 * VerifyStatus, repeats the status query once when the first result looks like a dropped
 * connection.
 */
namespace Syrator.Hardware
{
	using System;
	using System.IO;
	using System.Net;
	using System.Net.Sockets;
	using Syrator.Net.Sockets;
    using Microsoft.Extensions.Logging;

    class EpsonTcpPrinter : EpsonPrinter
	{
		// Timeout in milliseconds.
		const int ConnectTimeout = 500;
		const int Port = 9100;
		const int ReadTimeout = 500;       // Default: infinite
		const int SendTimeout = 500;       // Default: infinite
		TcpClient _client;
		NetworkStream _clientStream;
		IPAddress _address = IPAddress.Parse("192.168.168.76");

		public EpsonTcpPrinter(ILogger logger, PrinterServerType type) : base(logger, type)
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
		/// With the client set to null, the status refresh that follows skips the query and leaves
		/// StatusByte at 0 when checks are on.
		/// </summary>
		void CloseInternal()
		{
			// Disconnect from the printer.
			if (_client != null)
			{
				LogDiagnostic("Disconnecting");
				if (_clientStream != null)
				{
					_clientStream.Close();
					_clientStream = null;
				}
				_client.Close();
				_client = null;

				UpdateStatusInternal(false);
			}
		}
		protected override CashDrawerStatus GetDrawerStatus(byte drawer)
		{
			// This check runs before the lock, using whatever byte the last status refresh stored;
			// if that was zero, no drawer query is sent.
			if (!Status.IsOnline)
			{
				return CashDrawerStatus.Closed;
			}

			lock (LockObject)
			{
				LogDiagnostic("Retrieving Cash Drawer Status");
				if (drawer == 2)
				{
					// The second drawer is not monitored through this printer.
					return CashDrawerStatus.Closed;
				}
				if (_clientStream == null)
				{
					return CashDrawerStatus.Closed;
				}

				try
				{
					byte[] statusCommand = { 0x10, 0x04, 0x01 };
					Send(statusCommand);
					var response = (byte)_clientStream.ReadByte();
					// The bit worth 4 in the reply means Open. An IO failure closes the connection
					// and falls through to report Closed.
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

				return CashDrawerStatus.Closed;
			}
		}
		public override void Initialize(PrinterServerSettings settings)
		{
			// settings.Location is used both as the address to parse and as the name shown in
			// diagnostics.
			IPAddress.TryParse(settings.Location, out _address);
			DiagnosticName = settings.Location;
		}
		public override bool IsInitialized()
		{
			// Always true, because nothing has to be set up before Open.
			return true;
		}
		public override void Open()
		{
			lock (LockObject)
			{
				OpenInternal();
			}
		}
		/// <summary>
		/// A client object that has lost its connection is closed first, which also clears the
		/// status. A failed connect closes the client and sets it to null so the next call starts
		/// fresh. If the printer is offline after connecting, PrinterException is thrown but the
		/// connection stays open.
		/// </summary>
		void OpenInternal()
		{
			// Connect to the printer.
			if ((_client == null) || !_client.Connected)
			{
				LogDiagnostic("Connecting");

				if (_client != null)
				{
					CloseInternal();
				}
				if (_client == null)
				{
					_client = new TcpClient { NoDelay = true, ReceiveTimeout = ReadTimeout, SendTimeout = SendTimeout };
				}

				try
				{
					SocketHelper.Connect(_client, _address, Port, ConnectTimeout);
				}
				catch (SocketException exception)
				{
					// Failed to connect.
					_client.Close();
					_client = null;
					throw new PrinterException(exception);
				}
				catch (TimeoutException exception)
				{
					// Failed to connect.
					_client.Close();
					_client = null;
					throw new PrinterException(exception);
				}
				catch (ArgumentException exception)
				{
					// Failed to connect.
					_client.Close();
					_client = null;
					throw new PrinterException(exception);
				}
				_clientStream = _client.GetStream();
				UpdateStatusInternal(false);
				if (!Status.IsOnline)
				{
					throw new PrinterException("Printer not online.");
				}
				LogDiagnostic("Connected");
			}
			else
			{
				LogDiagnostic("Already connected");
			}
		}
		void Send(byte[] data)
		{
			// Exceptions from the write are not caught here; each caller decides whether to close
			// and retry.
			LogDiagnostic("Sending " + data.Length.ToString() + " bytes to printer");
			_clientStream.Write(data, 0, data.Length);
			LogDiagnostic("Sent to printer");
		}
		public override void SendData(byte[] data, bool now)
		{
			lock (LockObject)
			{
				if (now)
				{
					LogDiagnostic("Attempting send to printer");
					OpenInternal();

					// Failed hardware check.
					if (Status.StatusByte == 0xff)
					{
						CloseInternal();
						throw new PrinterException("Printer not online");
					}

					bool complete = false;
					bool retried = false;

					// Trace: the first write throws IOException, so the connection is closed and
					// reopened and the loop runs again. If the second write also throws, the
					// connection is closed and PrinterException is thrown. The reopen can itself
					// throw PrinterException and end the loop.
					do
					{
						try
						{
							Send(data);
							complete = true;
						}
						catch (IOException exception)
						{
							// Make one retry attempt.
							if (retried)
							{
								CloseInternal();
								throw new PrinterException(exception);
							}
							else
							{
								LogDiagnostic("Write failed, retrying:  " + exception.Message);
								retried = true;
								CloseInternal();
								OpenInternal();
							}
						}
					}
					while (!complete);
				}
				else
				{
					if (data.Length > 0)
					{
						LogDiagnostic("Buffering " + data.Length.ToString() + " bytes");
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
		/// With open true on a closed connection, OpenInternal already runs one status query
		/// itself, and a second query follows here. An offline result from OpenInternal is caught
		/// and the connection is closed, so the byte ends as 0.
		/// </summary>
		void UpdateStatusInternal(bool open)
		{
			LogDiagnostic("Performing status check");

			if (!PerformStatusCheck)
			{
				LogDiagnostic("Skipping status check");
				Status.StatusByte = 1;
				return;
			}

			Status.StatusByte = 0;

			if (open)
			{
				try
				{
					OpenInternal();
				}
				catch (PrinterException)
				{
					CloseInternal();
				}
			}
			if ((_client != null) && _client.Connected)
			{
				try
				{
                    // Send a RealTime command to get the printer status byte back synchronously.
                    byte[] statusCommand = { 0x1B, 0x40, 0x10, 0x04, 0x02 };
					Send(statusCommand);
					Status.StatusByte = (byte)_clientStream.ReadByte();
					LogDiagnostic("Status received:  " + Status.StatusByte.ToString("X"));
				}
				catch (IOException exception)
				{
					LogDiagnostic("Status check failed:  " + exception.Message);
					CloseInternal();
				}
			}
			else
			{
				LogDiagnostic("Skipping status check due to no connection");
			}

			Status.StatusTime = DateTime.Now;
		}
		/// <summary>
		/// Retries once when the reply is 0xff, or when the byte is 0 and a connection that was up
		/// before the query has gone afterwards. For example, if the printer dropped an idle
		/// socket, the first query fails, CloseInternal runs, and the second call reconnects and
		/// asks again.
		/// </summary>
		protected override void UpdateStatusRetry()
		{
			lock (LockObject)
			{
				bool oldConnected = ((_client != null) && _client.Connected);

				UpdateStatusInternal(true);

				if ((Status.StatusByte == 0xff) || (((Status.StatusByte == 0x0) && oldConnected) && ((_client == null) || !_client.Connected)))
				{
					LogDiagnostic("Retrying status check");
					CloseInternal();
					UpdateStatusInternal(true);
				}
			}
		}
	}
}
