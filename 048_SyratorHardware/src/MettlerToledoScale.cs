/*
 * Drives a scale over the serial port that SerialScale sets up, using short ASCII commands ended
 * by a line feed: "W" reads the weight, and "T" plus five digits sets a tare. Replies are read one
 * character at a time up to a carriage return. A reply whose second character is '?' carries a
 * status byte, which CheckStatus turns into a typed ScaleException. Initialize must run first
 * because the base class creates the port there.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;

namespace Syrator.Hardware
{
    public class MettlerToledoScale : SerialScale
    {
        private const int CommandThresholdMilliseconds = 200;
        private const int ReadTimeoutMilliseconds = 250;
        private int _lastCommandTickCount;

        /// <summary>
        /// Tests the bits from lowest up and throws for the first one set, so status 0x03 reports
        /// motion, not over capacity. Every path ends in a throw, including a status with none of
        /// these bits set.
        /// </summary>
        private void CheckStatus(byte status)
        {
            if ((status & 0x1) == 0x1)
            {
                throw new ScaleInMotionException();
            }
            if ((status & 0x2) == 0x2)
            {
                throw new OverCapacityException();
            }
            if ((status & 0x4) == 0x4)
            {
                throw new UnderZeroException();
            }
            if ((status & 0x8) == 0x8)
            {
                throw new OutsideZeroCaptureRangeException();
            }
            if ((status & 0x10) == 0x10)
            {
                throw new NotAtCenterOfZeroException();
            }
            throw new ScaleException("Unrecognized status byte " + status.ToString("X"));
        }

        public override decimal GetWeight()
        {
            // Drops stale bytes so the next reply read belongs to this command.
            _port.DiscardInBuffer();
            SendCommand("W");
            decimal weight = 0.0M;
            var response = ReadResponse();
            if (response != null && response.Length > 1)
            {
                if (response[1] == '?')
                {
                    var errorCode = (byte) response[2];
                    CheckStatus(errorCode);
                }
                // Only reached for replies without '?', since CheckStatus always throws. The first
                // character is skipped, and the trailing carriage return is allowed as trailing
                // white space under NumberStyles.Number. A reply that does not parse leaves weight
                // at 0.
                decimal.TryParse(response.Substring(1, response.Length - 1), NumberStyles.Number, CultureInfo.InvariantCulture, out weight);
                return weight;
            }
            return weight;
        }

        public override void Initialize(ScaleSettings settings)
        {
            // The base call creates the port, so the longer read timeout can only be set after it.
            base.Initialize(settings);
            _port.ReadTimeout = ReadTimeoutMilliseconds;
        }

        private string ReadResponse()
        {
            var response = new StringBuilder();
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            lock (LockObject)
            {
                do
                {
                    try
                    {
                        // ReadChar waits up to the port's ReadTimeout. A timeout there and the 250
                        // ms overall limit below both end in ScaleCommunicationException.
                        var c = (char) _port.ReadChar();
                        response.Append(c);
                        if (c == '\r')
                        {
                            stopwatch.Stop();
                            return response.ToString();
                        }
                    }
                    catch (TimeoutException)
                    {
                        throw new ScaleCommunicationException();
                    }
                }
                while (stopwatch.ElapsedMilliseconds < ReadTimeoutMilliseconds);
                throw new ScaleCommunicationException();
            }
        }

        private void SendCommand(string command)
        {
            lock (LockObject)
            {
                // Example: a command sent 50 ms ago gives 200 - 50 = 150 ms of sleep, while one
                // sent 300 ms ago gives a negative delay and no wait.
                int delay = CommandThresholdMilliseconds - Math.Abs(Environment.TickCount - _lastCommandTickCount);
                if (delay > 0)
                {
                    Thread.Sleep(delay);
                }
                _port.Write(command + "\n");
                _lastCommandTickCount = Environment.TickCount;
            }
        }

        public override void Tare(decimal weight)
        {
            // Example: 12.5 formats as "012.50", loses the point and is sent as "T01250".
            var value = weight.ToString("000.00", CultureInfo.InvariantCulture);
            value = value.Replace(".", "");
            SendCommand("T" + value);
            var response = ReadResponse();
            if (response != null && response.Length > 1 && response[1] == '?')
            {
                var errorCode = (byte) response[2];
                CheckStatus(errorCode);
            }
        }
    }
}
