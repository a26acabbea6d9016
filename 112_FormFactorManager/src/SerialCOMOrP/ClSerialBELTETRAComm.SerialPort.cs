using System;
using System.IO.Ports;
using System.Text;
using ServiceManager;
using ServiceManager.UtilityManager;

namespace FormFactorManager.SerialCOMOrP
{
    /// <summary>
    /// The serial port of the terminal link: its settings from AESDK_CONFIG, opening and closing
    /// it, and gathering what arrives into whole frames for ProcessSerialPortData.
    /// </summary>
    public partial class ClSerialBELTETRAComm : IDisposable
    {
        private const string FrameEnd = "<<ETX>>";
        private SerialPort sp;
        private readonly StringBuilder receivedData = new StringBuilder();
        private ClServiceManager objServMngr = new ClServiceManager();
        private ClRegistrationHandler objRegHandler = new ClRegistrationHandler();
        private System.Timers.Timer timerPortAnalyzer;

        /// <summary>
        /// Builds the port from the configured COM port, baud rate and data size (no parity, one
        /// stop bit, as the SM alerts report them).
        /// </summary>
        public void SetGloableValue()
        {
            if (sp != null && sp.IsOpen)
                return;
            sp = new SerialPort
            {
                PortName = string.IsNullOrEmpty(AESDK_CONFIG.COMPORT) ? "COM1" : AESDK_CONFIG.COMPORT,
                BaudRate = AESDK_CONFIG.BAUD_RATE > 0 ? AESDK_CONFIG.BAUD_RATE : 9600,
                DataBits = AESDK_CONFIG.DATA_SIZE > 0 ? AESDK_CONFIG.DATA_SIZE : 8,
                Parity = Parity.None,
                StopBits = StopBits.One
            };
        }

        /// <summary>
        /// Opens the port and starts the port analyzer and the device-details (XVER) timer.
        /// </summary>
        public void StartListening()
        {
            if (sp == null)
                SetGloableValue();
            DoCallback(ServiceMessage.BELTETRAOpen);
            StartAutoPortAnalyzerTimer();
            StartSendXVERToBELTETRATimer();
        }

        public void StopListening()
        {
            timerPortAnalyzer?.Stop();
            tmrStartSendXVERTimer.Stop();
            DoCallback(ServiceMessage.BELTETRAClose);
        }

        /// <summary>
        /// Gathers the bytes of the port until a frame ends and hands each whole frame on.
        /// </summary>
        private void SerialPortDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                receivedData.Append(sp.ReadExisting());
                string data = receivedData.ToString();
                int end;
                while ((end = data.IndexOf(FrameEnd, StringComparison.Ordinal)) >= 0)
                {
                    string frame = data.Substring(0, end + FrameEnd.Length);
                    data = data.Substring(end + FrameEnd.Length);
                    gstrSerialData = frame;
                    ProcessSerialPortData(frame);
                }
                receivedData.Clear().Append(data);
            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) + "[SerialPortDataReceived] Exception : " + ex.Message);
            }
        }

        private void MinimizeMemory()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        public void Dispose()
        {
            StopListening();
            sp?.Dispose();
            timerPortAnalyzer?.Dispose();
            tmrStartSendXVERTimer.Dispose();
        }
    }
}
