using Syrator;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text.RegularExpressions;

namespace Syrator.Hardware
{
    /// <summary>
    /// Reads caller ID and line status reports from a serial caller ID unit and raises them as
    /// events.
    /// </summary>
    public class RochelleCTI : CallerIdServer
    {
        private readonly object _lockObject = new object();

        private readonly object _readLock = new object();

        /// <summary>
        /// Highest valid line number; events naming line 0 or a higher line are dropped.
        /// </summary>
        private readonly byte _lineCount;

        private readonly ILogger _logger;

        private SerialPort _serialPort;

        public RochelleCTI(ILogger logger, byte lineCount)
        {
            _logger = logger;
            _lineCount = lineCount;
        }

        public override Boolean Close()
        {
            lock (_lockObject)
            {
                CloseInternal();
            }
            return true;
        }

        private void CloseInternal()
        {
            // Calling this again after the port is closed calls Close and Dispose on it again.
            if (_serialPort != null)
            {
                _serialPort.DataReceived -= OnDataReceived;
                _serialPort.ErrorReceived -= OnErrorReceived;
                // Handlers are removed first so no receive callback runs while the port is
                // closing.
                _serialPort.Close();
                _serialPort.Dispose();
            }
        }

        protected object LockObject
        {
            get
            {
                return _lockObject;
            }
        }

        private static Boolean HasNonDisplayableCharacters(String value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return false;
            }

            foreach (Char c in value)
            {
                if (Char.IsControl(c))
                {
                    return true;
                }
            }

            return false;
        }

        public override void Initialize(CallerIdSettings settings)
        {
            // Fixed 2400 baud, 8 data bits, no parity, one stop bit, with CRLF line endings.
            _serialPort = new SerialPort
            {
                PortName = String.Format(@"COM{0}", settings.Port),
                BaudRate = 2400,
                DataBits = 8,
                NewLine = "\r\n",
                Parity = Parity.None,
                ReadTimeout = 500,
                StopBits = StopBits.One,
                WriteTimeout = 500
            };
            // Handlers are attached before the port opens so early data is not missed.
            _serialPort.DataReceived += OnDataReceived;
            _serialPort.ErrorReceived += OnErrorReceived;

            // let's open up the port now
            Open();

            //always receive the first time
            ReceiveData();

            // initialize the device
            InitializeDevice();
        }

        protected virtual void InitializeDevice()
        {
            // Commands are sent in this order and skipped if the port did not open.
            SendCommand(@"ATE0");
            SendCommand(@"AT_F0");
            SendCommand(@"AT_L3");
            SendCommand(@"AT_R0=1");
            SendCommand(@"AT_S" + 48);
        }

        private void OnDataReceived(Object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort serialPort = sender as SerialPort;
            // Runs on the serial port's event thread, outside the lock.
            ReceiveData();
        }

        private void OnErrorReceived(Object sender, SerialErrorReceivedEventArgs e)
        {
        }

        public override void Open()
        {
            lock (_lockObject)
            {
                OpenInternal();
            }
        }

        private void OpenInternal()
        {
            // don't open the port if its already opened
            if (_serialPort.IsOpen)
            {
                return;
            }

            // no sense in trying if we don't have a port to open
            if (_serialPort.PortName == String.Empty)
            {
                return;
            }

            try
            {
                // Open failures are ignored, so the port stays closed and later commands return
                // false.
                _serialPort.Open();
            }
            catch (System.IO.IOException)
            { }
            catch (UnauthorizedAccessException)
            { }
        }

        /// <summary>
        /// Expects "number,name,line" with exactly three fields; anything else is logged and
        /// dropped.
        /// </summary>
        private void ProcessIdEvent(String data, String lineData)
        {
            // parse up the id information
            String[] items = data.Split(',');

            // create the structure that gets sent up to the rest of the system
            CallerIdData cd = new CallerIdData();

            // add the caller info
            String rawCallerName = items[0].Trim();
            String callerName = items.Length > 1 ? items[1].Trim() : String.Empty;

            // line number
            Byte line;
            // The line must parse as a byte in the range 1 to _lineCount.
            if ((items.Length != 3) || (items[2].Length == 0) || !Byte.TryParse(items[2], out line) || (line == 0) || (line > _lineCount))
            {
                _logger.LogWarning(@"Ignoring invalid caller line " + lineData);
                return;
            }

            // remove any unwanted characters in the caller phone number
            Regex r = new Regex(@"[\- ]");
            // Dashes and spaces are stripped, e.g. "1-555-555-5555" becomes "15555555555".
            rawCallerName = r.Replace(rawCallerName, "");

            // An 11-digit number starting with 1 loses the 1, e.g. "15555555555" becomes
            // "5555555555".
            if ((rawCallerName.Length == 11) && (rawCallerName[0] == '1'))
            {
                rawCallerName = rawCallerName.Substring(1);
            }

            // add the raw caller phone
            Int64 callNumber;
            // An empty number is sent as null.
            if (rawCallerName.Length == 0)
            {
                rawCallerName = null;
            }
            else if ((rawCallerName != "O") && (rawCallerName != "P") && (rawCallerName.Length != 10) && !Int64.TryParse(rawCallerName, out callNumber))
            {
                _logger.LogWarning(@"Ignorning invalid caller number " + lineData);
                rawCallerName = null;
            }

            if (callerName.Length == 0)
            {
                callerName = null;
            }
            else if (HasNonDisplayableCharacters(callerName))
            {
                _logger.LogWarning(@"Ignoring invalid caller name " + lineData);
                callerName = null;
            }

            // save the caller id data away
            cd.CallerName = callerName;
            cd.EventType = CallerIdEventType.CallerIdData;
            cd.LineNumber = line;
            cd.PhoneNumber = rawCallerName;
            cd.Status = PhoneLineStatusCode.ICLID;

            // let the rest of the system know that we are done
            PostData(cd);
        }

        /// <summary>
        /// Expects "status,line"; the status must be 0 to 4 and the line 1 to _lineCount.
        /// </summary>
        private void ProcessStatusEvent(String data, String lineData)
        {
            // parse up the id information
            String[] items = data.Split(',');

            // get the line and status information now
            Byte line;
            Byte lineStatus;
            if ((items.Length != 2)
                  || !Byte.TryParse(items[0], out lineStatus)
                  || (lineStatus > 4)
                  || !Byte.TryParse(items[1], out line)
                  || (line == 0)
                  || (line > _lineCount))
            {
                _logger.LogWarning(@"Ignorning invalid status line " + lineData);
                return;
            }

            // figure out which kind of event it is to send up
            PhoneLineStatusCode code = PhoneLineStatusCode.Idle;
            switch ((StatusCode)lineStatus)
            {
                case StatusCode.OnHook:
                    code = PhoneLineStatusCode.Idle;
                    break;
                case StatusCode.OffHook:
                    code = PhoneLineStatusCode.OFF;
                    break;
                case StatusCode.RingingPhoneLine:
                    code = PhoneLineStatusCode.Ringing;
                    break;
                case StatusCode.ActivationError:
                    code = PhoneLineStatusCode.ERROR;
                    break;
                case StatusCode.OutOfArea:
                    code = PhoneLineStatusCode.OUT_OF_AREA;
                    break;
            }

            // build up and send the caller id event
            CallerIdData cd = new CallerIdData();
            // Status events set no caller name or phone number.
            cd.EventType = CallerIdEventType.StatusUpdated;
            cd.LineNumber = line;
            cd.Status = code;

            // let the rest of the system know that we are done
            PostData(cd);
        }

        /// <summary>
        /// Reads lines until an empty line or a read timeout; the timeout is the usual way the loop
        /// ends.
        /// </summary>
        private void ReceiveData()
        {
            lock (_readLock)
            {
                if (!_serialPort.IsOpen)
                {
                    return;
                }

                try
                {
                    string line = _serialPort.ReadLine();
                    while (!string.IsNullOrEmpty(line))
                    {
                        _logger.LogDebug(@"CallerId:  " + line);

                        // see if we are a valid line (non empty line)
                        if (line.Length > 0)
                        {
                            // else see if we have a valid incoming caller id event
                            if (line[0] == '+' && line.Length >= 3)
                            {
                                // see what we have now
                                if ((int)char.GetNumericValue(line[1]) == 1)
                                    ProcessIdEvent(line.Remove(0, 3), line);
                                else
                                {
                                    // parse up the status event then and send it up
                                    ProcessStatusEvent(line.Remove(0, 3), line);
                                }
                            }
                            else
                            {
                                // see if we had a some commad failure
                                switch (line.ToUpper())
                                {
                                    case @"OK": break;
                                    case @"RESET": InitializeDevice(); break;
                                    default: break;
                                }
                            }
                        }

                        line = _serialPort.ReadLine();
                    }
                }
                catch (TimeoutException)
                { }
            }
        }

        private Boolean SendCommand(String command)
        {
            // Commands hold the shared lock so writes never overlap an Open or Close.
            lock (_lockObject)
            {
                // don't bother sending commands if we don't have an open connection
                if (!_serialPort.IsOpen)
                {
                    return false;
                }

                // try to send the command
                try
                {
                    // WriteLine appends the port's CRLF terminator.
                    _serialPort.WriteLine(command);
                }
                catch (TimeoutException)
                {
                    // If something goes wrong when communicating to the modem we're just going to close the
                    // serial port. There's no way to tell if everything is ok or fail, 
                    // so we're just going to assume the port is useless if we're  unable to communicate with it.
                    CloseInternal();
                }
                catch (InvalidOperationException e)
                {
                    e.ToString();
                    return false;
                }

                return true;
            }
        }
    }
}
