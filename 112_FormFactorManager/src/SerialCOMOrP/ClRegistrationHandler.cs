using System;
using FormFactorManager.AutoInstall;
using MelvoRix.MessageBuilder;
using ServiceManager;
using ServiceManager.SecurityManager;
using ServiceManager.UtilityManager;
using ServiceProvider.SnfManager;

namespace FormFactorManager.SerialCOMOrP
{
    /// <summary>
    /// Registration of the serial terminal: its record in the SDK's database, the host request
    /// that fetches its live template, and the answers to the terminal's registration questions.
    /// The database work is done by the terminal-record code of the newer engine (077, 188).
    /// </summary>
    public class ClRegistrationHandler
    {
        private readonly ClServiceManager objServMngr = new ClServiceManager();

        /// <summary>
        /// Replaces the stored terminal record; false if it could not be written.
        /// </summary>
        public bool InsertTerminalDetails(string terminalId, string serialNumber, string storeId, string merchantId,
            string applicationVersion, string macAddress, string osVersion, int pendingOfflineRecords)
        {
            return new ReRegistrationJsonRequest().InsertTerminalDetails(GlobalVar.gintClientNo, terminalId, serialNumber,
                storeId, merchantId, applicationVersion, macAddress, osVersion);
        }

        /// <summary>
        /// Stores the terminal the host registered (its ids from the host's answer).
        /// </summary>
        public bool StoreTerminalDetails(string hostResponse, string serialNumber, string osVersion, string macAddress,
            string applicationVersion, int clientNo)
        {
            JSONPARAMS host = objServMngr.ParseJsonResponse(hostResponse);
            return InsertTerminalDetails(host.TERMINAL_ID, serialNumber, host.STORE_ID, host.MERCHANT_ID,
                applicationVersion, macAddress, osVersion, 0);
        }

        public bool ClearTidSetupTable(int clientNo)
        {
            return new SnfDbHandler().ClearTidSetupTable();
        }

        /// <summary>
        /// The host request for the terminal's live template (the SDK's configured ids).
        /// </summary>
        public string BuildGetLiveTemplateRequest(string request)
        {
            return new ClTelbedorAPICall().BuildConfigSignupRequest();
        }

        public string ProcessUpdateInstallStatusRequest(string request)
        {
            return new ClTCPMXAutoInstall().ProcessUpdateInstallStatusRequest(GlobalVar.gintClientNo, request, string.Empty);
        }

        /// <summary>
        /// The name of the register the terminal is attached to: this machine.
        /// </summary>
        public string BuildGetRegisterNameResponse()
        {
            return "<GetRegisterNameResponse><RegisterName>" + HardwareInfo.GetMachineName() + "</RegisterName></GetRegisterNameResponse>";
        }

        /// <summary>
        /// Whether the SDK is registered, with the ids it is registered under.
        /// </summary>
        public string BuildGetAESDKRegistrationResponse(string request)
        {
            return "<GetAESDKRegistrationResponse><IsRegistered>" + (AESDK_CONFIG.IS_REGISTERED ? "Y" : "N") +
                "</IsRegistered><MerchantId>" + AESDK_CONFIG.MERCHANT_ID + "</MerchantId><StoreId>" + AESDK_CONFIG.STORE_ID +
                "</StoreId><TerminalId>" + AESDK_CONFIG.TERMINAL_ID + "</TerminalId></GetAESDKRegistrationResponse>";
        }
    }
}
