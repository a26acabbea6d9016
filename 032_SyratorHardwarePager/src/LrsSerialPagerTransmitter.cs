/*
 * Sends pages over a serial line: Initialize opens COM<ComPort> with the configured baud rate and
 * parity, 8 data bits and one stop bit, and SendPage writes a fixed CPG command carrying the pager
 * number, then waits for a one-line reply. SendPage opens the port itself when it is not yet open.
 * Open failures and a missing clear-to-send raise PagerException; write and read errors are only
 * logged.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Threading;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.Pager
{
    public class LrsSerialPagerTransmitter : PagerTransmitter, IPagerTransmitter
    {
        #region Constants and Fields

        /// <summary>
        /// Milliseconds; bounds both ReadLine and the clear-to-send wait in SendPage.
        /// </summary>
        private const int ReadTimeout = 60000;

        private SerialPort _serialPort;
        #endregion

        public LrsSerialPagerTransmitter(PagerSettings pagerSettings, ILogger<LrsSerialPagerTransmitter> log) 
            : base(pagerSettings, log)
        {
        }

        public void Initialize()
        {
            // ComPort 3 gives "COM3".
            var portName = "COM" + PagerSettings.ComPort;
            _serialPort = new SerialPort(portName, PagerSettings.BaudRate, PagerSettings.Parity, 8, StopBits.One)
            {
                ReadTimeout = ReadTimeout
            };

            try
            {
                _serialPort.Open();
            }
            catch (IOException ex)
            {
                var error = "Unable to open com port " + portName + ": " + ex.Message + ".";
                LogError(error);
                throw new PagerException(error);
            }
            catch (UnauthorizedAccessException)
            {
                // Open refused access, as when another process holds the port.
                var error = portName + " already in use.";
                LogError(error);
                throw new PagerException(error);
            }
            catch (Exception ex)
            {
                LogError(ex);
                throw new PagerException(ex.Message);
            }
        }

        #region Interface Implementation

        /// <summary>
        ///     Sends the page.
        /// </summary>
        /// <param name="pagerNumber">The number of the pager to page.</param>
        /// <param name="pagerMessage">The Text.</param>
        public void SendPage(string pagerNumber, string pagerMessage)
        {
            if (_serialPort == null || !_serialPort.IsOpen)
            {
                Initialize();
            }

            const string message = "CPG,%n,67,4\r\n";

            // Only the pager number is inserted, e.g. "1234" gives "CPG,1234,67,4\r\n".
            var pageNumber = message.Replace("%n", pagerNumber);
            // Raise RTS and wait for CTS before writing. The wait is bounded by the read
            // timeout, after which the page fails.
            _serialPort.RtsEnable = true;
            // The deadline is fixed once, so the whole wait lasts at most ReadTimeout, 60 seconds,
            // polling about every millisecond; RTS stays raised afterwards.
            var ctsDeadline = DateTime.UtcNow.AddMilliseconds(ReadTimeout);
            while (!_serialPort.CtsHolding)
            {
                if (DateTime.UtcNow > ctsDeadline)
                {
                    var error = "Timed out waiting for clear-to-send on " + _serialPort.PortName + ".";
                    LogError(error);
                    throw new PagerException(error);
                }

                // Brief pause.
                Thread.Sleep(1);
            }

            try
            {
                _serialPort.Write(pageNumber);
                // Blocks until a newline arrives or ReadTimeout passes; a timeout is logged, not
                // thrown.
                var result = _serialPort.ReadLine();
                LogDiagnostic("Result = " + result);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        #endregion
    }
}
