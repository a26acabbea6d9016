using System;
using log4net;
using ServiceManager.UtilityManager;
using TransactionManager.MessageBuilder;

namespace TransactionManager.TransactionHandler
{
    /// <summary>
    /// Helper of the transaction manager: the SCP server the logs are uploaded to.
    /// </summary>
    public class ClTransactionMgrHelper
    {
        static readonly ILog log = LogManager.GetLogger(typeof(ClTransactionMgrHelper));

        /// <summary>
        /// The SCP details the host gives (ClTelbedorBELTETRAHelper.GetSCPDetailsForSlave, hex JSON
        /// between "&amp;Data=" and "&amp;AdditionalInfo"), as the log upload takes them. Empty
        /// fields when the host gives none.
        /// </summary>
        public JSONPARAMS GetLogUploadCredentials()
        {
            JSONPARAMS parameters = new JSONPARAMS();
            try
            {
                string strSlaveResponse = new ClTelbedorBELTETRAHelper().GetSCPDetailsForSlave(false);
                string strHex = strSlaveResponse.Between("&Data=", "&AdditionalInfo");
                if (string.IsNullOrEmpty(strHex))
                    return parameters;
                SCPDetailsForSlave details = (SCPDetailsForSlave)GlobalVar.DeSerializeJson(strHex.HexToString(), typeof(SCPDetailsForSlave), true);
                parameters.HOST_IP = details.ServerIP;
                parameters.HOST_PORT = details.Port;
                parameters.HOST_USERNAME = details.UserName;
                parameters.HOST_PASSWORD = details.Password;
                parameters.HOST_PATH = details.UploadPath;
                parameters.RESPONSE_CODE = details.ResponseCode;
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in GetLogUploadCredentials : " + ex.Message);
            }
            return parameters;
        }
    }
}
