/*
 * Talks to a terminal over one serial port. StartSerialCommunicator must open the port before
 * DoSendRequest is called; DoSendRequest writes a framed request and polls until a frame naming
 * the matching response arrives or the deadline passes. portLock keeps a whole request and its
 * reply to one caller, so concurrent requests cannot read each other's answers.
 */
using System;
using System.IO.Ports;
using System.Reflection;
using System.Text;
using log4net;
using UtilityManager;

namespace MelvoRix
{
    /// <summary>
    /// Link to a terminal on a serial port (POS modes 2 and 3): the request goes out framed by
    /// &lt;&lt;STX&gt;&gt; and &lt;&lt;ETX&gt;&gt;, and the framed message that holds the paired response is the answer.
    /// </summary>
    public class SerialCommunicator
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private const string Stx = "<<STX>>";
        private const string Etx = "<<ETX>>";
        private SerialPort serialPort;
        private readonly object portLock = new object();

        public void StartSerialCommunicator()
        {
            try
            {
                Log.Info(AesdkMethod.GetThreadID() + "In StartSerialCommunicator: " + AesdkConfig.COMPORT);
                // Baud rate and data bits fall back to 115200 and 8 when the configured value is
                // not positive. If Open fails, the error is only logged, and later requests answer
                // 40099 because the port is not open.
                serialPort = new SerialPort(AesdkConfig.COMPORT, AesdkConfig.BAUD_RATE > 0 ? AesdkConfig.BAUD_RATE : 115200, Parity.None, AesdkConfig.DATA_SIZE > 0 ? AesdkConfig.DATA_SIZE : 8, StopBits.One)
                {
                    Encoding = Encoding.UTF8
                };
                serialPort.Open();
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in StartSerialCommunicator: " + ex.Message);
            }
        }

        public void StopSerialCommunicator()
        {
            try
            {
                if (serialPort != null && serialPort.IsOpen)
                    serialPort.Close();
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in StopSerialCommunicator: " + ex.Message);
            }
        }

        /// <summary>
        /// "1" with the terminal's answer, "40003" when none came within the timeout, "40099" when
        /// the port is not open.
        /// </summary>
        public void DoSendRequest(string strRequestName, string strRequest, IdentityData objIdentityData, ref string strResponseCode, ref string strResponse)
        {
            int intThreadId = objIdentityData?.ThreadID ?? 0;
            if (serialPort == null || !serialPort.IsOpen)
            {
                strResponseCode = "40099";
                strResponse = "BELTETRA NOT CONNECTED";
                return;
            }
            // "SaleRequest", for example, gives "SaleResponse"; every "Request" in the name is
            // replaced.
            string strResponseName = strRequestName.Replace("Request", "Response");
            // The timeout is in seconds because it feeds AddSeconds: the identity data's value
            // when positive, else the configured one.
            int intTimeout = objIdentityData != null && objIdentityData.Timeout > 0 ? objIdentityData.Timeout : AesdkConfig.TIME_OUT;
            lock (portLock)
            {
                try
                {
                    serialPort.Write(Stx + strRequest + Etx);
                    var received = new StringBuilder();
                    DateTime deadline = DateTime.Now.AddSeconds(intTimeout);
                    serialPort.ReadTimeout = 500;
                    while (DateTime.Now < deadline)
                    {
                        try
                        {
                            received.Append(serialPort.ReadExisting());
                        }
                        catch (TimeoutException)
                        {
                        }
                        string text = received.ToString();
                        // Only the text before the first end marker forms a message. Start markers
                        // are stripped from it, and the frame, marker included, is cut from the
                        // buffer, which keeps any bytes after it for the next pass.
                        int end = text.IndexOf(Etx, StringComparison.Ordinal);
                        if (end < 0)
                        {
                            System.Threading.Thread.Sleep(50);
                            continue;
                        }
                        string message = text.Substring(0, end).Replace(Stx, string.Empty);
                        received.Remove(0, end + Etx.Length);
                        // The response name must appear in double quotes. Frames without it are
                        // discarded, and reading goes on until the deadline.
                        if (message.Contains("\"" + strResponseName + "\""))
                        {
                            strResponseCode = "1";
                            strResponse = message;
                            return;
                        }
                    }
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Do" + strRequestName + " RESPONSE TIMEOUT ");
                    strResponseCode = "40003";
                    strResponse = "RESPONSE TIMEOUT";
                }
                catch (Exception ex)
                {
                    Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in Do" + strRequestName + ": " + ex.Message);
                }
            }
        }
    }
}
