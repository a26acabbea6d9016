using System;
using System.Runtime.InteropServices;

namespace Syrator.Hardware
{
    /// <summary>
    /// Helper class for sending data to a printer as a RAW document type.  Uses standard Win32 printing commands for 
    /// backwards compatibility with printers that don't support the new Windows printing API.  Based off the work
    /// posted here: http://support.microsoft.com/kb/322091
    /// </summary>
    public class RawPrinterHelper
    {
        // Structure and API declarions:
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public class DOCINFOA
        {
            /// <summary>
            /// Field order must stay pDocName, pOutputFile, pDataType. Sequential layout maps these
            /// fields onto the native DOC_INFO_1 structure that StartDocPrinterA reads, and each
            /// string is passed as an ANSI pointer.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string pDocName;

            /// <summary>
            /// Left null, so the job goes to the printer's port rather than to a file.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string pOutputFile;

            [MarshalAs(UnmanagedType.LPStr)]
            public string pDataType;
        }

        /// <summary>
        /// OpenPrinter
        /// </summary>
        /// <param name="szPrinter"></param>
        /// <param name="hPrinter"></param>
        /// <param name="pd"></param>
        /// <returns></returns>
        [DllImport("winspool.Drv", EntryPoint = "OpenPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true,
           CallingConvention = CallingConvention.StdCall)]
        public static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, IntPtr pd);

        /// <summary>
        /// ClosePrinter
        /// </summary>
        /// <param name="hPrinter"></param>
        /// <returns></returns>
        [DllImport("winspool.Drv", EntryPoint = "ClosePrinter", SetLastError = true, ExactSpelling = true,
           CallingConvention = CallingConvention.StdCall)]
        public static extern bool ClosePrinter(IntPtr hPrinter);

        /// <summary>
        /// StartDocPrinter
        /// </summary>
        /// <param name="hPrinter"></param>
        /// <param name="level"></param>
        /// <param name="di"></param>
        /// <returns></returns>
        [DllImport("winspool.Drv", EntryPoint = "StartDocPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true,
           CallingConvention = CallingConvention.StdCall)]
        public static extern bool StartDocPrinter(IntPtr hPrinter, Int32 level, [In, MarshalAs(UnmanagedType.LPStruct)] DOCINFOA di);

        /// <summary>
        /// EndDocPrinter
        /// </summary>
        /// <param name="hPrinter"></param>
        /// <returns></returns>
        [DllImport("winspool.Drv", EntryPoint = "EndDocPrinter", SetLastError = true, ExactSpelling = true,
           CallingConvention = CallingConvention.StdCall)]
        public static extern bool EndDocPrinter(IntPtr hPrinter);

        /// <summary>
        /// StartPagePrinter
        /// </summary>
        /// <param name="hPrinter"></param>
        /// <returns></returns>
        [DllImport("winspool.Drv", EntryPoint = "StartPagePrinter", SetLastError = true, ExactSpelling = true,
           CallingConvention = CallingConvention.StdCall)]
        public static extern bool StartPagePrinter(IntPtr hPrinter);

        /// <summary>
        /// EndPagePrinter
        /// </summary>
        /// <param name="hPrinter"></param>
        /// <returns></returns>
        [DllImport("winspool.Drv", EntryPoint = "EndPagePrinter", SetLastError = true, ExactSpelling = true,
           CallingConvention = CallingConvention.StdCall)]
        public static extern bool EndPagePrinter(IntPtr hPrinter);

        /// <summary>
        /// ReadPrinter
        /// </summary>
        /// <param name="hPrinter"></param>
        /// <param name="pBuf"></param>
        /// <param name="cbBuf"></param>
        /// <param name="pNoBytesRead"></param>
        /// <returns></returns>
        [DllImport("winspool.Drv", EntryPoint = "ReadPrinter", SetLastError = true, ExactSpelling = true,
            CallingConvention = CallingConvention.StdCall)]
        public static extern bool ReadPrinter(IntPtr hPrinter, out IntPtr pBuf, Int32 cbBuf, out Int32 pNoBytesRead);

        /// <summary>
        /// WritePrinter
        /// </summary>
        /// <param name="hPrinter"></param>
        /// <param name="pBytes"></param>
        /// <param name="dwCount"></param>
        /// <param name="dwWritten"></param>
        /// <returns></returns>
        [DllImport("winspool.Drv", EntryPoint = "WritePrinter", SetLastError = true, ExactSpelling = true,
           CallingConvention = CallingConvention.StdCall)]
        public static extern bool WritePrinter(IntPtr hPrinter, IntPtr pBytes, Int32 dwCount, out Int32 dwWritten);

        /// <summary>
        /// Send bytes to the printer
        /// </summary>
        /// <param name="szPrinterName"></param>
        /// <param name="pBytes"></param>
        /// <param name="dwCount"></param>
        /// <returns></returns>
        public static bool SendBytesToPrinter(string szPrinterName, IntPtr pBytes, Int32 dwCount)
        {
            // Each call makes one spooler job holding one page. Each step that succeeded is undone
            // in reverse order (page, document, printer), so a failed StartDocPrinter or
            // StartPagePrinter still closes the handle. Only the WritePrinter result can make this
            // return true.
            Int32 dwWritten = 0;
            IntPtr hPrinter = new IntPtr(0);
            DOCINFOA di = new DOCINFOA();
            bool retValue = false; // Assume failure unless you specifically succeed.

            // This name is what appears in the Windows print queue for the job.
            di.pDocName = "RAW POS Document";
            // The RAW datatype makes the spooler pass the bytes to the device unchanged, so escape
            // commands reach the printer exactly as built.
            di.pDataType = "RAW";

            // Open the printer.
            if (OpenPrinter(szPrinterName.Normalize(), out hPrinter, IntPtr.Zero))
            {
                // Start a document.
                if (StartDocPrinter(hPrinter, 1, di))
                {
                    // Start a page.
                    if (StartPagePrinter(hPrinter))
                    {
                        // Write your bytes.
                        retValue = WritePrinter(hPrinter, pBytes, dwCount, out dwWritten);

                        // End the page.
                        EndPagePrinter(hPrinter);
                    }
                    // End the document.
                    EndDocPrinter(hPrinter);
                }

                // Close the printer.
                ClosePrinter(hPrinter);
            }
            // If you did not succeed, GetLastError may give more information
            // about why not.
            if (!retValue)
                Marshal.GetLastWin32Error();

            return retValue;
        }

        /// <summary>
        /// Send string to the printer
        /// </summary>
        /// <param name="szPrinterName"></param>
        /// <param name="szString"></param>
        /// <returns></returns>
        public static bool SendStringToPrinter(string szPrinterName, string szString)
        {
            // A null szString throws here, before any unmanaged memory is allocated.
            int dwCount = szString.Length;
            // This is an unmanaged ANSI copy of the string and must be released with
            // FreeCoTaskMem, not another free call.
            IntPtr pBytes = Marshal.StringToCoTaskMemAnsi(szString);

            bool retValue = SendBytesToPrinter(szPrinterName, pBytes, dwCount);

            // Freed only after SendBytesToPrinter returns, because WritePrinter reads directly
            // from this pointer.
            Marshal.FreeCoTaskMem(pBytes);

            return retValue;
        }
    }
}
