/*
 * Routes requests to a Beltetra device over a TCP or a serial communicator, picked on each call by
 * AesdkConfig.POS_MODE: 1 means TCP, and 2 or 3 means serial. StartBeltetraCommunicator must run
 * first, because Stop and SendRequestToBeltetra use the static communicator fields it creates.
 * HtEncryptionStatus is shared state: LoadEncryptionStatusFromDb fills it from SQLite and
 * CanEncryptRequest reads it by terminal IP. Most methods catch and log their own exceptions
 * instead of throwing them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UtilityManager;
using Newtonsoft.Json;
using System.Reflection;
using log4net;
using System.Runtime.CompilerServices;

namespace MelvoRix
{
    public static class BeltetraFactory
    {
        private static readonly log4net.ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Only one of these two fields is set, depending on POS_MODE when the communicator starts.
        /// The other stays null.
        /// </summary>
        private static TcpCommunicator objTcpIpCommunicator;
        private static SerialCommunicator objSerialCommunicator;

        /// <summary>
        /// Public request-name lists, split between the default-key Base64 encryption group and the
        /// plain Base64 encryption group.
        /// </summary>
        public static readonly string[] SupportedBase64DefaultkeyEncryptionRequests = {"TransRequest", "GetCardBINRequest", "GetSCPDetailsRequest", "PLCCApplicationRequest",
                                                                                       "GetAccountLookupRequest", "GetUserInputRequest"};

        public static readonly string[] SupportedBase64EncryptionRequests = {"BELTETRATicketDisplayRequest", "ByPassScreenRequest", "CloseTransactionRequest", "RestartBELTETRARequest",
                                                                               "CancelLastTransRequest", "CalibrateBELTETRARequest", "PosFeaturedListRequest", "SignatureRequest", "ShowScreenRequest",
                                                                               "GetStatusRequest", "GetStoredBatchRequest", "GetOLTransDetailsRequest", "UploadStoredBatchRequest", "SetLimitRequest", "ShowListRequest",
                                                                               "OtherAmountRequest", "InitiateBeltetraLogUploadRequest", "EmailOptionRequest", "GetConfigParamRequest", "SetConfigParamRequest",
                                                                               "GetSignatureStatusRequest", "LaneRequest"};




        public static Hashtable HtEncryptionStatus = new Hashtable();
        public static Hashtable HtConnectivityCheck = new Hashtable();

        public static void StartBeltetraCommunicator()
        {
            try
            {
                Log.Info(AesdkMethod.GetThreadID() + "In StartBeltetraCommunicator");
                // Any POS_MODE other than 1, 2 or 3 creates no communicator, so later sends do
                // nothing.
                if (AesdkConfig.POS_MODE == 1)
                {
                    objTcpIpCommunicator = new TcpCommunicator();
                    objTcpIpCommunicator.StartTcpIpCommunicator();
                }
                else if (AesdkConfig.POS_MODE == 2 || AesdkConfig.POS_MODE == 3)
                {
                    objSerialCommunicator = new SerialCommunicator();
                    objSerialCommunicator.StartSerialCommunicator();
                }

            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in StartBeltetraCommunicator: " + ex.Message);
            }
          

        }

        /// <summary>
        /// If Start was never called, the communicator field is null. The call then throws, and the
        /// catch only logs the error.
        /// </summary>
        public static void StopBeltetraCommunicator()
        {
            try
            {
                Log.Info(AesdkMethod.GetThreadID() + "In StopBeltetraCommunicator");

                if (AesdkConfig.POS_MODE == 1)
                {
                    objTcpIpCommunicator.StopTcpIpCommunicator();
                }
                else if (AesdkConfig.POS_MODE == 2 || AesdkConfig.POS_MODE == 3)
                {
                    objSerialCommunicator.StopSerialCommunicator();
                }
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in StopBeltetraCommunicator: " + ex.Message);
            }

        }

        /// <summary>
        /// The response code and response are filled only by the chosen communicator. If POS_MODE
        /// matches no branch, or an exception is caught, the caller's ref values stay as they were.
        /// </summary>
        public static void SendRequestToBeltetra(string strRequestName, string strBeltetraRequest, ref string strResponseCode, ref string strResponse, IdentityData objIdentityData = null)
        {

            try
            {
                if (AesdkConfig.POS_MODE == 1)
                {
                    objTcpIpCommunicator.DoSendRequest(strRequestName, strBeltetraRequest, objIdentityData, ref strResponseCode, ref strResponse);
                }
                else if (AesdkConfig.POS_MODE == 2 || AesdkConfig.POS_MODE == 3)
                {
                    objSerialCommunicator.DoSendRequest(strRequestName, strBeltetraRequest, objIdentityData, ref strResponseCode, ref strResponse);
                }

            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in SendRequestToBELTETRA: " + ex.Message);
            }
        }

        /// <summary>
        /// Both the normal path and the catch path return "40099". The locals in the TCP branch are
        /// never read.
        /// </summary>
        public static string CheckBeltetraConnectivity()
        {
            try
            {

                if (AesdkConfig.POS_MODE == 1)
                {

                    string strTerminalIPAddress = string.Empty;
                    string strResponseCode = string.Empty;
                }
                else if (UtilityManager.AesdkConfig.POS_MODE == 2)
                {
                }

                return "40099";
            }
            catch (Exception exp)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in CheckBeltetraConnectivity: " + exp.Message);
                return "40099";
            }

        }


        /// <summary>
        /// Merges the rows from the database into HtEncryptionStatus. A key already present gets
        /// its value replaced, and keys missing from the database keep their old values. If an
        /// exception stops the loop partway, the entries merged so far stay in the table.
        /// </summary>
        public static void LoadEncryptionStatusFromDb()
        {
            SqliteHelper objSqLiteHelper = new SqliteHelper();
            Hashtable htEncryptionStatus = new Hashtable();
            try
            {
                htEncryptionStatus = objSqLiteHelper.GetEncryptionDetails();
                foreach (DictionaryEntry objdic in htEncryptionStatus)
                {
                    if (objdic.Key != null && !HtEncryptionStatus.Contains(objdic.Key))
                    {
                        HtEncryptionStatus.Add(objdic.Key, objdic.Value);
                    }
                    else if (objdic.Key != null && HtEncryptionStatus.Contains(objdic.Key))
                    {
                        // Remove followed by Add is needed because Hashtable.Add throws on a
                        // duplicate key.
                        HtEncryptionStatus.Remove(objdic.Key);
                        HtEncryptionStatus.Add(objdic.Key, objdic.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in LoadEncryptionStatusFromDb: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the stored status for the IP as text, or "0" when the IP has no entry. The
        /// caller gets the stored value unchanged, whether it is empty, "0" or anything else. There
        /// is no try/catch here, so a null stored value makes ToString throw to the caller.
        /// </summary>
        public static string CanEncryptRequest(string strTerminalIP)
        {
            string strEncryption = "0";
            if (HtEncryptionStatus.Contains(strTerminalIP))
            {
                strEncryption = HtEncryptionStatus[strTerminalIP].ToString();
                if (string.IsNullOrEmpty(strEncryption) || strEncryption == "0")
                {
                    return strEncryption;
                }
                else
                {
                    return strEncryption;
                }
            }
            else
            {
                return strEncryption;
            }
        }


        /// <summary>
        /// Looks up the IP mapped to the given Beltetra id. A fallback runs only when three things
        /// hold: the lookup is empty, the id-to-IP mapping table has no entries, and the TCP
        /// connectivity table has some.
        /// </summary>
        public static string GetConnectedBeltetraIpAddress(string strBeltetraId)
        {
            string strBeltetraIp = string.Empty;


            try
            {
                strBeltetraIp = AesdkBeltetraConfig.GetBeltetraIpAddressByBeltetraId(strBeltetraId);
                // The && operators short-circuit, so the TCP communicator is touched only once the
                // first two conditions hold. In serial mode that field is null, so reaching it
                // throws, and the catch returns an empty string.
                if (string.IsNullOrEmpty(strBeltetraIp) && (AesdkBeltetraConfig.HtBeltetraIpMapping.Count <= 0) && (objTcpIpCommunicator.HtConnectivityStatus.Count > 0))
                {
                    // The keys are copied first and the loop takes the first one. Hashtable gives
                    // no defined order, so with several connected IPs, which one is returned is
                    // not fixed.
                    ArrayList htcheck = new ArrayList(objTcpIpCommunicator.HtConnectivityStatus.Keys);
                    foreach (string strIp in htcheck)
                    {
                        strBeltetraIp = strIp.ToString();
                        break;
                    }

                    Log.Info(AesdkMethod.GetThreadID() + "BELTETRA IP retrieved from connectivity table: " + strBeltetraIp);
                }

            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in  GetConnectedBeltetraIpAddress :" + ex.Message);
            }

            return strBeltetraIp;
        }



    }
}
