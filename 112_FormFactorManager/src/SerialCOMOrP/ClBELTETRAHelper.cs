using System;
using log4net;
using ServiceManager.UtilityManager;
using TransactionManager.DbManager;
using TransactionManager.StateManager;

namespace FormFactorManager.SerialCOMOrP
{
    /// <summary>
    /// The answers of the serial terminal link: frames written to the terminal, the terminal's
    /// idle, monitoring and trace data, and its offline transactions, which are stored for the
    /// host (store-and-forward) and acknowledged.
    /// </summary>
    public static class ClBELTETRAHelper
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ClBELTETRAHelper));
        private const string Stx = "<<STX>>", Etx = "<<ETX>>";

        /// <summary>
        /// Frames one message for the terminal, as the terminal frames its own.
        /// </summary>
        public static string BuildCommand(string data, char type)
        {
            return Stx + data + Etx;
        }

        public static string ProcessIdleData(string portData, ref string ticketNumber)
        {
            string ticket = Field(portData, "&TicketNo=");
            if (!string.IsNullOrEmpty(ticket))
                ticketNumber = ticket;
            return "<<ALIVE>>";
        }

        /// <summary>
        /// Monitoring (SM) data: acknowledged when it parses, refused when it does not.
        /// </summary>
        public static string ProcessSMRequest(string portData, ref char type)
        {
            bool parsed = false;
            new ClCommonFunctions().ParseSMRequest(Inner(portData, "SM_DATA"), ref parsed);
            type = ' ';
            return parsed ? "<<ACK>>" : "<<NAK>>";
        }

        /// <summary>
        /// Trace parameters: handed to the monitoring service when they parse.
        /// </summary>
        public static string ProcessTraceRequest(string portData, ref char type)
        {
            bool parsed = false;
            var communicator = new ClSMCommunicator();
            ClSMRequestParameter parameters = communicator.ParseTraceParameters(Inner(portData, "TRACE_PARAMS"), ref parsed);
            if (parsed)
                communicator.ProcessTraceParamsRequest(parameters);
            type = ' ';
            return parsed ? "<<ACK>>" : "<<NAK>>";
        }

        /// <summary>
        /// The terminal's DUMMY/LIVE installation report: acknowledged when it names the
        /// terminal's serial number.
        /// </summary>
        public static string ProcessAutoInstallationDetails(string portData, ref char type)
        {
            AutoInstallStatusInfo details = new ServiceManager.RegistrationManager.ClAutoInstallManager().ParseDummyLiveRequestParameters(portData);
            Log.Info(GlobalVar.gThreadNo(1) + "Installation report of terminal " + details.SERIAL_NUMBER);
            type = ' ';
            return string.IsNullOrEmpty(details.SERIAL_NUMBER) ? "<<NAK>>" : "<<ACK>>";
        }

        public static string ProcessOfflineSale(CCTREQUESTDATA request, ref char responseCode) => Store(request, "OT", ref responseCode);

        public static string ProcessOfflineSign(CCTREQUESTDATA request, ref char responseCode) => Store(request, "OS", ref responseCode);

        public static string ProcessOfflineSaleWithRev(CCTREQUESTDATA request, ref char responseCode) => Store(request, "OWR", ref responseCode);

        public static string ProcessOfflineReversal(CCTREQUESTDATA request, ref char responseCode) => Store(request, "RV", ref responseCode);

        public static string ProcessOfflineVoid(CCTREQUESTDATA request, ref char responseCode) => Store(request, "OV", ref responseCode);

        public static string ProcessOfflineCIBasedSale(CCTREQUESTDATA request, ref char responseCode) => Store(request, "OCT", ref responseCode);

        /// <summary>
        /// Stores an offline transaction of the terminal for upload to the host and answers
        /// whether it was stored.
        /// </summary>
        private static string Store(CCTREQUESTDATA request, string requestType, ref char responseCode)
        {
            bool stored = new ClLanteZaMPOSSaFManager().SaveOfflineRequest_AES(request.TXNDETAILS, request.DATETIME, requestType,
                GlobalVar.gintClientNo, GlobalVar.strAESKEY, string.Empty, request.TXNDETAILS);
            Log.Info(GlobalVar.gThreadNo(1) + "Offline " + requestType + " stored: " + stored);
            responseCode = 'H';
            return "&ResponseCode=" + (stored ? "00" : "01") + "&ResponseText=" + (stored ? "STORED" : "NOT STORED") +
                "&AdditionalInfo=" + request.ADDITIONALINFO;
        }

        /// <summary>
        /// What stands between the tag's opening and closing in the frame.
        /// </summary>
        private static string Inner(string frame, string tag)
        {
            int start = frame.IndexOf("<" + tag + ">", StringComparison.OrdinalIgnoreCase);
            int end = frame.IndexOf("</" + tag + ">", StringComparison.OrdinalIgnoreCase);
            if (start < 0 || end < start)
                return string.Empty;
            start += tag.Length + 2;
            return frame.Substring(start, end - start);
        }

        private static string Field(string data, string name)
        {
            int start = data.IndexOf(name, StringComparison.OrdinalIgnoreCase);
            if (start < 0)
                return string.Empty;
            start += name.Length;
            int end = data.IndexOfAny(new[] { '&', '<' }, start);
            return end < 0 ? data.Substring(start) : data.Substring(start, end - start);
        }
    }
}
