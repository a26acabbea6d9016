/*
 * Reads card swipes from a serial-port reader. ActivateReader opens the port at 9600 baud, 8 data
 * bits, no parity, one stop bit, with DTR and RTS raised, and then starts a background thread.
 * That thread polls the port and collects chunks until the line goes quiet. It drops the first
 * burst after opening as the device greeting. Each later burst is split into tracks by
 * MagCardHelper, stored as a formatted string and posted. The stored data is guarded by
 * LockObject, and the ShutDown flag is how CloseReader stops the thread.
 */
using System;
using System.IO.Ports;
using System.Threading;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.Msr
{
	internal class GenericSerialMSR : MagStripeServer, IDisposable
	{
		#region IDisposable Related

		/// <summary>
		/// Releases the serial port and clears the field, so any later use of serialPort sees null.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				m_SerialPort.Dispose();
				m_SerialPort = null;
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
		}

		#endregion IDisposable Related

		public GenericSerialMSR(ILogger logger)
		{
			m_bShutDown = false;
			m_LockObject = new object();
			m_SerialPort = new SerialPort();
			m_ReadPortThread = new Thread(ReadPortThread);
			m_ReadPortThread.IsBackground = true;
			m_ReadPortThread.Priority = ThreadPriority.Normal;
			m_ReadPortThread.Name = "ReadPort thread";
			m_sGreeting = string.Empty;
			_logger = logger;
		}

		public string m_sPort;

		public string Greeting
		{
			get
			{
				return m_sGreeting;
			}
			set
			{
				m_sGreeting = value;
			}
		}

		public bool HaveGreeting
		{
			get
			{
				return m_bHaveGreeting;
			}
			set
			{
				m_bHaveGreeting = value;
			}
		}

		public object LockObject
		{
			get
			{
				return m_LockObject;
			}
			set
			{
				m_LockObject = value;
			}
		}

		public string Port
		{
			get
			{
				return m_sPort;
			}
			set
			{
				m_sPort = value;
			}
		}

		public SerialPort serialPort
		{
			get
			{
				return m_SerialPort;
			}
			set
			{
				m_SerialPort = value;
			}
		}

		public bool ShutDown
		{
			get
			{
				return m_bShutDown;
			}
			set
			{
				m_bShutDown = value;
			}
		}

		/// <summary>
		/// A second call returns true straight away and does not start another read thread. The
		/// port is opened, the thread started and the device announced while the lock is held.
		/// </summary>
		public override bool ActivateReader(MagStripeSettings settings)
		{
			if (m_bReaderActivated)
			{
				return m_bReaderActivated;
			}

			lock (LockObject)
			{
				// OpenReader puts "COM" in front of this value, so a setting of 3 opens "COM3".
				Port = settings.Port.ToString();
				if (OpenReader())
				{
					m_bReaderActivated = true;
					WaitForSwipeEvent();

					NotifyDeviceActive();
				}
			}

			return m_bReaderActivated;
		}

		public override void ClearData()
		{
			lock (LockObject)
			{
				m_sMagStripeData = string.Empty;
			}
		}

		/// <summary>
		/// Sets ShutDown and then waits up to 100 × 10 ms for the read loop to see it and return,
		/// before the port is closed and both activation and greeting state are reset.
		/// </summary>
		public override bool CloseReader()
		{
			ShutDown = true;
			for (int i = 0; i < 100; i++)
			{
				if (m_ReadPortThread.IsAlive)
				{
					Thread.Sleep(10);
				}
			}

			if (m_ReadPortThread.IsAlive)
			{
				m_ReadPortThread.Abort();
			}

			serialPort.Close();
			ReaderActivated = false;
			HaveGreeting = false;
			return true;
		}

		public override string GetData()
		{
			lock (LockObject)
			{
				return m_sMagStripeData;
			}
		}

		public override bool IsDummyReader()
		{
			return false;
		}

		/// <summary>
		/// Any failure to open comes back to the caller as a plain Exception. An IOException or
		/// UnauthorizedAccessException gets a message naming the port, and any other exception has
		/// its full text wrapped.
		/// </summary>
		internal bool OpenReader()
		{
			bool bFail = false;
			while (!bFail)
			{
				bool bError = false;

				serialPort.PortName = "COM" + Port;
				serialPort.BaudRate = 9600;
				serialPort.Parity = Parity.None;
				serialPort.DataBits = 8;
				serialPort.StopBits = StopBits.One;
				serialPort.Handshake = Handshake.None;
				serialPort.DtrEnable = true;
				serialPort.RtsEnable = true;

				try
				{
					serialPort.Open();
					bFail = true;
				}
				catch (System.IO.IOException)
				{
					bError = true;
					throw new Exception("Unable to open com port " + serialPort.PortName + ".");
				}
				catch (UnauthorizedAccessException)
				{
					bError = true;
					throw new Exception(serialPort.PortName + " already in use.");
				}
				catch (Exception ex)
				{
					bError = true;
					throw new Exception(ex.ToString());
				}

				if (bError)
				{
					Thread.Sleep(1000);
				}
			}

			// Holds the moment the port opened, which ReadPortThread uses to decide whether a
			// burst may be the greeting.
			m_dtOpenTime = DateTime.Now;
			return true;
		}

		private void ReadPortThread()
		{
			string sData = string.Empty;
			while (true)
			{
				// Counts empty polls in a row. The inner loop ends after four of them, about 40 ms
				// of silence, and everything gathered so far is then handled as one burst.
				int nWaitAttempt = 0;
				do
				{
					if (ShutDown)
					{
						return;
					}

					string sTempData = null;
					try
					{
						// Reopens the port if it has been closed, so the loop can carry on without
						// calling ActivateReader again.
						if (!serialPort.IsOpen)
						{
							serialPort.Open();
						}

						sTempData = serialPort.ReadExisting();
					}
					catch (System.IO.IOException exc)
					{
						// Logs an IOException only when its message differs from the last one, so
						// a fault that repeats on every 10 ms poll is written once.
						if (_previousIOExceptionMessage != exc.Message)
						{
							_previousIOExceptionMessage = exc.Message;
							_logger?.LogError(exc, exc.Message);
						}
					}
					catch (Exception exc)
					{
						_logger.LogError(exc, exc.Message);
					}

					// A chunk whose first character is 128 or above is treated like an empty read
					// and counts towards the quiet limit.
					if (!string.IsNullOrEmpty(sTempData) && sTempData[0] < 128)
					{
						nWaitAttempt = 0;
						sData += sTempData;
					}
					else
					{
						nWaitAttempt++;
						Thread.Sleep(10);
					}
				}
				while (nWaitAttempt <= 3);

				if (sData.Length > 0)
				{
					bool bGreeting = false;
					// Elapsed DateTime ticks since OpenReader. A burst that arrives within 500
					// ticks and matches the stored Greeting is flagged and not posted.
					long ticksDiff = DateTime.Now.Ticks - m_dtOpenTime.Ticks;
					if (ticksDiff < 500)
					{
						if (sData == Greeting)
						{
							bGreeting = true;
						}
					}
					else
					{
						HaveGreeting = true;
					}

					// On the first burst after opening, HaveGreeting is still false, so that burst
					// is kept as Greeting and not posted. Any burst arriving 500 or more ticks
					// after opening sets HaveGreeting first and is then posted.
					if (HaveGreeting)
					{
						if (!bGreeting)
						{
							// The Monitor lock is reentrant, so ClearData and SetData can take
							// LockObject again while this block holds it.
							lock (LockObject)
							{
								MagCardHelper.Parse(sData, out string track1Data, out string track2Data, out string track3Data);
								// With track 1 "B12" and track 2 "345", the string is
								// "014T1003B12T2003345": the leading 014 is 8 + 3 + 3. Track 3 is
								// posted but not included in this string.
								var cardInfo = $@"{8 + track1Data.Length + track2Data.Length:D3}T1{track1Data.Length:D3}{track1Data}T2{track2Data.Length:D3}{track2Data}";
								ClearData();
								SetData(cardInfo);
								PostData(track1Data, track2Data, track3Data);
							}
						}
					}
					else
					{
						Greeting = sData;
						HaveGreeting = true;
					}

					sData = string.Empty;
				}
			}
		}

		public override void SetData(string sMagStripeData)
		{
			lock (LockObject)
			{
				m_sMagStripeData = sMagStripeData;
			}
		}

		/// <summary>
		/// A Thread can be started only once. If the current one has already been started, a new
		/// one with the same settings replaces it. ShutDown is cleared first so a loop started
		/// after CloseReader does not exit at once.
		/// </summary>
		public override void WaitForSwipeEvent()
		{
			if ((m_ReadPortThread.ThreadState & ThreadState.Unstarted) == 0)
			{
				m_ReadPortThread = new Thread(ReadPortThread);
				m_ReadPortThread.IsBackground = true;
				m_ReadPortThread.Priority = ThreadPriority.Normal;
				m_ReadPortThread.Name = "ReadPort thread";
			}

			ShutDown = false;
			m_ReadPortThread.Start();
		}

		private readonly ILogger _logger;
		/// <summary>
		/// The last IOException message written to the log, compared on each new IOException so
		/// that repeats are not logged.
		/// </summary>
		private string _previousIOExceptionMessage;
		private bool m_bHaveGreeting;
		private bool m_bShutDown;
		private DateTime m_dtOpenTime;
		private object m_LockObject;
		private Thread m_ReadPortThread;
		private SerialPort m_SerialPort;
		private string m_sGreeting;
	}
}
