namespace Syrator.Hardware
{
	using System;
	using System.IO.Ports;
	using System.Net.Sockets;
	using Syrator.Net.Sockets;
    using Microsoft.Extensions.Logging;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Sends raw bytes through the Windows spooler to the printer named in settings.Location, which
    /// Initialize stores in DiagnosticName. No reply is read from the device, so drawer state is
    /// always Closed. With PerformStatusCheck on, the status byte stays 0 and reads as offline.
    /// </summary>
    class EpsonWindowsPrinter : EpsonPrinter
	{
        //Structure and API declarions:
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public class DOCINFOA
        {
            /// <summary>
            /// LPStr marshals each string as ANSI to match the A entry points.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string pDocName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pOutputFile;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pDataType;
        }
        #region EXTERNAL METHODS
        #region Printer Methods

        /// <summary>
        /// The OpenPrinter function retrieves a handle that identifies the specified printer, 
        /// print server, driver, or print job. You use the returned handle to access the object
        /// in subsequent calls to the print spooler API
        /// </summary>
        /// <param name="szPrinter">[in] Pointer to a null-terminated string that specifies the name of the printer, 
        /// print server, driver, or print job to retrieve a handle for</param>
        /// <param name="hPrinter">[out] Pointer to a buffer that receives the handle that identifies the object 
        /// specified by the szPrinter and pDefault parameters.</param>
        /// <param name="pd">[in] Pointer to a PRINTER_DEFAULTS structure to use as a placeholder for the default job settings
        /// when a print job is started using the retrieved handle. This parameter is optional and typically is set to NULL. </param>
        /// <returns>If the function succeeds, the return value is true.
        /// If the function fails, the return value is false.To retrieve extended error information, call GetLastError</returns>
        [DllImport("winspool.Drv", EntryPoint = "OpenPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, IntPtr pd);


        /// <summary>
        /// The ClosePrinter function closes an open printer object and releases any resources allocated for 
        /// use by the calling thread.
        /// </summary>
        /// <param name="hPrinter">[in] Handle to the printer server or to the instance of the printer driver returned by OpenPrinter or AddPrinter </param>
        /// <returns>If the function succeeds, the return value is true.
        /// If the function fails, the return value is false. To retrieve extended error information, call GetLastError</returns>
        [DllImport("winspool.Drv", EntryPoint = "ClosePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool ClosePrinter(IntPtr hPrinter);


        /// <summary>
        /// The StartDocPrinter function notifies the print spooler that a document is to be spooled for printing.
        /// </summary>
        /// <param name="hPrinter">[in] Handle to the printer]. The OpenPrinter or AddPrinter function returns this handle</param>
        /// <param name="level">[in] Specifies the version of the structure pointed to by the pDocInfo parameter. Specify 1 for a DOC_INFO_1 structure. </param>
        /// <param name="pDI">[in] Pointer to a DOCINFO or a DOC_INFO_1 structure that contains the name of the document, the name of an output file, and the data type.</param>
        /// <returns>If the function succeeds, the return value is greater than zero, that is the spooler job identifier
        /// associated with the print job.
        /// If the function fails, the return value is zero. Call GetLastError for extended error information</returns>
        [DllImport("winspool.Drv", EntryPoint = "StartDocPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool StartDocPrinter(IntPtr hPrinter, Int32 level, [In, MarshalAs(UnmanagedType.LPStruct)] DOCINFOA di);

        /// <summary>
        /// The EndDocPrinter function ends a print job by closing the spool file.
        /// </summary>
        /// <param name="hPrinter">[in] Handle to the printer.</param>
        /// <returns>If the function succeeds, the return value is true.
        /// If the function fails, the return value is false. To retrieve extended error information, call GetLastError</returns>
        [DllImport("winspool.Drv", EntryPoint = "EndDocPrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool EndDocPrinter(IntPtr hPrinter);

        /// <summary>
        /// The StartPagePrinter function notifies the printer driver that the application is beginning a new page. 
        /// </summary>
        /// <param name="hPrinter">[in] Handle to the printer</param>
        /// <returns>If the function succeeds, the return value is true.
        /// If the function fails, the return value is false. To retrieve extended error information, call GetLastError</returns>
        [DllImport("winspool.Drv", EntryPoint = "StartPagePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool StartPagePrinter(IntPtr hPrinter);

        /// <summary>
        /// The EndPagePrinter function notifies the printer driver that the application is ending a page.
        /// </summary>
        /// <param name="hPrinter">[in] Handle to the printer</param>
        /// <returns>If the function succeeds, the return value is true.
        /// If the function fails, the return value is false. To retrieve extended error information, call GetLastError</returns>
        [DllImport("winspool.Drv", EntryPoint = "EndPagePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool EndPagePrinter(IntPtr hPrinter);

        /// <summary>
        /// The ReadPrinter function is called by the print provider in response to a client read request. 
        /// It copies data from the specified printer onto the client's buffer
        /// </summary>
        /// <param name="hPrinter">[in] Handle to the printer</param>
        /// <param name="pBuf">[out] Buffer to receive the data.</param>
        /// <param name="cbBuf">Specifies the size, in bytes, of the cbBuf parameter.</param>
        /// <param name="pNoBytesRead">Receives the number of bytes read, either directly from the printer or from the print spooler file.</param>
        /// <returns>If the function succeeds, the return value is true.
        /// If the function fails, the return value is false. To retrieve extended error information, call GetLastError</returns>
        [DllImport("winspool.Drv", EntryPoint = "ReadPrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool ReadPrinter(IntPtr hPrinter, out IntPtr pBuf, Int32 cbBuf, out Int32 pNoBytesRead);

        /// <summary>
        /// WritePrinter function copies data at the specified buffer to the designated printer. 
        /// </summary>
        /// <param name="hPrinter">[in] Handle to the printer object. 
        /// A printer handle can be obtained with the AddPrinter or OpenPrinter function.</param>
        /// <param name="pBytes">[in] Pointer to the location of the buffer containing the data that is written to the printer.</param>
        /// <param name="dwCount">[in] Specifies, in bytes, the buffer size of the data that is written to the printer.</param>
        /// <param name="dwWritten">[out] Specifies, in bytes, the size of the data written to the printer.</param>
        /// <returns>If the function succeeds, the return value is true.
        /// If the function fails, the return value is false. To retrieve extended error information, call GetLastError</returns>
        [DllImport("winspool.Drv", EntryPoint = "WritePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool WritePrinter(IntPtr hPrinter, IntPtr pBytes, Int32 dwCount, out Int32 dwWritten);
        #endregion
        #endregion

        public EpsonWindowsPrinter(ILogger logger, PrinterServerType type) : base(logger, type)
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

        void CloseInternal()
		{
    	}
		void OpenInternal()
		{
		}
		public override void Initialize(PrinterServerSettings settings)
		{
			DiagnosticName = settings.Location;
		}
		public override bool IsInitialized()
		{
			return true;
		}
		public override void Open()
		{
			lock (LockObject)
			{
				OpenInternal();
			}
		}
		protected override CashDrawerStatus GetDrawerStatus(byte drawer)
        {
            // Always Closed, so OnTimer never raises StatusChanged for this printer.
            return CashDrawerStatus.Closed;

        }
		public override void SendData(byte[] data, bool now)
		{
			lock (LockObject)
			{
				if (now)
				{
					LogDiagnostic("Attempting send to printer");
                    Int32 dwCount = Convert.ToInt32(data.Length);
                    // The spooler call takes a pointer, so the managed array is copied to
                    // CoTaskMem. The memory is freed only after the send returns.
                    IntPtr pUnmanagedBytes = Marshal.AllocCoTaskMem(dwCount);
                    Marshal.Copy(data, 0, pUnmanagedBytes, dwCount); /* Copy the managed byte array into the unmanaged array.*/
                    bool sent = RawPrinterHelper.SendBytesToPrinter(DiagnosticName, pUnmanagedBytes, dwCount);
                    Marshal.FreeCoTaskMem(pUnmanagedBytes);
                    if (!sent) throw new PrinterException("Printer not online");
                }
				else
				{
					// Empty arrays are not buffered.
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
		void UpdateStatusInternal(bool open)
		{
			LogDiagnostic("Performing status check");

			if (!PerformStatusCheck)
			{
				LogDiagnostic("Skipping status check");
				// A value of 1 reads as online, letting VerifyStatus pass when checks are
				// disabled.
				Status.StatusByte = 1;
				return;
			}

			// No device query follows, so with checks enabled the status byte stays 0.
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
			Status.StatusTime = DateTime.Now;
		}
		/// <summary>
		/// Same shape as the TCP retry, but triggered only by a 0xff status byte.
		/// </summary>
		protected override void UpdateStatusRetry()
		{
			lock (LockObject)
			{
				UpdateStatusInternal(true);

				if (Status.StatusByte == 0xff)
				{
					LogDiagnostic("Retrying status check");
					CloseInternal();
					UpdateStatusInternal(true);
				}
			}
		}
	}
}
