/*
 * Answers the PED's install-status request, which it logs as a reboot. It reads the serial number,
 * TID and encryption flag from the JSON. It writes the flag and the shared IpAddress into the
 * tblTIDSetup row for that serial, then starts a background thread that clears store-and-forward
 * records based on the offline counts the PED reports. It builds a status matrix by TID, or by TID
 * and serial, depending on POS_MODE, adds store, ZIP, corporate and machine details, and
 * serializes the result. After the response text is built it reloads the configuration for the
 * current mode. The nested classes are the JSON shapes of the request and response envelopes.
 */
using ServiceProvider.SnfManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Newtonsoft.Json;
using System.Threading;
using UtilityManager;
using UtilityManager.SecurityManager;
using System.Reflection;
using log4net;
using System.Runtime.Remoting.Contexts;
using ServiceProvider;

namespace MelvoRix.MessageBuilder
{
	public class GetInstallStatus : MessageBase
	{
		/// <summary>
		/// Logger named after the declaring type, shared by every instance.
		/// </summary>
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Each instance gets its own helper, and ProcessRequest uses it once per request for the
        /// tblTIDSetup update.
        /// </summary>
        private SqliteHelper sqlitehelper = new SqliteHelper();
        /// <summary>
        /// Static, so one value is shared by every instance and thread; it is written into the
        /// Reserved1 column as it stands, which is the empty string unless something assigns it
        /// first.
        /// </summary>
        public static String IpAddress = string.Empty;
        /// <summary>
        /// Process GetInstallStatus request
        /// </summary>
        /// <param name="intThreadId"></param>
        /// <param name="strRequest"></param>
        /// <returns></returns>
        public override string ProcessRequest(int intThreadId, string strRequest)
		{
			// Stays empty if anything throws before the response is serialized, so the caller then
			// receives an empty string rather than an error object.
			String strResponse = String.Empty;
			try
			{
                Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "<<PED REBOOTED>>");
                Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "In ProcessGetInstallStatusRequest: " + LoggerHelper.MaskJsonRequest(strRequest));
                GetInstallStatusJsonRequest objRequest = JsonConvert.DeserializeObject<GetInstallStatusJsonRequest>(strRequest);

                // If the body lacks GetInstallStatusRequest, SerialNo or TID, these reads or the
                // Length checks below throw, and the catch returns the empty response.
                String strSerialNo = objRequest.GetInstallStatusRequest.SerialNo;
				String strTID = objRequest.GetInstallStatusRequest.TID;
				String strADSDKMacAddress = HardwareInfo.GetMACAddress();
				String strADSDKSerialNumber = "123456789";
				String installationMatrix = string.Empty;
                string enableEnc = objRequest.GetInstallStatusRequest.EnableEnc;

                // The serial is cut to at most 9 characters and the TID to 8; for example, the
                // 12-character serial "ABCDEFGHIJKL" becomes "ABCDEFGHI". The database update and
                // matrix lookups use the cut values, while the log lines below use the full values
                // from the request.
                if (strSerialNo.Length > 9)
					strSerialNo = strSerialNo.Substring(0, 9);
				if (strTID.Length > 8)
					strTID = strTID.Substring(0, 8);
				// The SDK serial number is the first 9 characters of this machine's MAC address,
				// so "001A2B3C4D5E" gives "001A2B3C4"; a MAC shorter than 9 characters keeps the
				// default literal.
				if (strADSDKMacAddress.Length >= 9)
					strADSDKSerialNumber = strADSDKMacAddress.Substring(0, 9);
                // Column-to-value map for the update: Reserved1 receives the shared IpAddress and
                // Reserved2 receives the PED's EnableEnc value.
                Dictionary<string, string> tblTIDSetup = new Dictionary<string, string>();
                tblTIDSetup.Add("Reserved1", IpAddress);
                tblTIDSetup.Add("Reserved2", enableEnc);
                // Single quotes in the serial are doubled so the value stays inside the quoted SQL
                // literal; for example, O'K is matched as 'O''K'. The update targets only rows
                // whose SerialID equals the cut serial.
                bool updateresult = sqlitehelper.Update("tblTIDSetup", tblTIDSetup, "SerialID='" + strSerialNo.Replace("'", "''") + "'");
                
                BeltetraFactory.LoadEncryptionStatusFromDb();
                Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "[AUTHENTICATIONMODE] = " + objRequest.GetInstallStatusRequest.AuthenticationMode);
                Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "[SOFTWAREVERSION] = " + objRequest.GetInstallStatusRequest.SoftwareVersion);
                // The serial is logged only after passing through GetEncryptedData with mode "02",
                // and it is the uncut request value; the TID is logged exactly as sent.
                Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "[SERIALNO SENT BY PINPAD] = " + UtilityManager.SecurityManager.EncryptionManager.GetEncryptedData(intThreadId, "02", string.Empty, objRequest.GetInstallStatusRequest.SerialNo, string.Empty, string.Empty) + ", [TERMINALID SENT BY PINPAD] = " + objRequest.GetInstallStatusRequest.TID);

                // Delete record from offline table in separate thread.
                ThreadStart childref = new ThreadStart(() => {
                    DeleteOfflineDbRecords(intThreadId, objRequest);
                });
                // The cleanup runs on its own thread so database deletes do not delay the
                // response. IsBackground keeps that thread from holding the process open at
                // shutdown. The thread runs alongside the rest of this method, so the response
                // says nothing about whether the deletion finished.
                Thread ChildThread = new Thread(childref);
                ChildThread.IsBackground = true;
                ChildThread.Start();

                // POS_MODE 1 looks the matrix up by TID alone, and modes 2 and 3 also pass the
                // serial; any other mode leaves the matrix as the empty string.
                if (UtilityManager.AesdkConfig.POS_MODE == 1)
                {
                    installationMatrix = GetInstallationMatrix(strTID, intThreadId);
                }
                else if (UtilityManager.AesdkConfig.POS_MODE == 2 || UtilityManager.AesdkConfig.POS_MODE == 3)
                {
                    installationMatrix = GetInstallationMatrixForSerial(strTID, strSerialNo, intThreadId);
                }

                // Only the fields set here are filled; the other properties of
                // GetInstallStatusResponse remain null.
                GetInstallStatusJsonResponse oInstallStatusResponse = new GetInstallStatusJsonResponse()
                { GetInstallStatusResponse = new GetInstallStatusResponse()
				{ StatusMatrix = installationMatrix, StoreID = UtilityManager.AesdkConfig.STORE_ID, ZIPCode = UtilityManager.AesdkConfig.ZIP_CODE,
                  ADSDKSerialNumber = strADSDKSerialNumber, ADSDKMacAddress = strADSDKMacAddress, ADSDKVersion = UtilityManager.AesdkMethod.GetAesdkVersion(), CorporateID = UtilityManager.AesdkConfig.CORPORATE_ID.ToString() } };
                // The configured POSID is sent only when registration is POS-driven, a POSID is
                // configured and the SDK is registered; in every other case the machine name is
                // used.
                if (UtilityManager.AesdkConfig.SDKREGMODE == UtilityManager.AesdkConstant.SDK_REGISTRATION_MODE.POSDriven && !string.IsNullOrEmpty(UtilityManager.AesdkConfig.POSID) && AesdkConfig.IS_REGISTERED)
                    oInstallStatusResponse.GetInstallStatusResponse.POSID = UtilityManager.AesdkConfig.POSID;
                else
                    oInstallStatusResponse.GetInstallStatusResponse.POSID = HardwareInfo.GetMachineName();
                // Serialization happens before the configuration reload below, so the reload
                // cannot change what this response carries.
                strResponse = JsonHelper.SerializeJson(oInstallStatusResponse, false, false);

                // Mode 1 reloads the IP/TID configuration, modes 2 and 3 set the logging context
                // from the configured terminal and store IDs, and other modes do neither.
                if (UtilityManager.AesdkConfig.POS_MODE == 1)
                {
                    UtilityManager.AesdkBeltetraConfig.LoadBeltetraIpTidConfigurations();
                }
                else if (UtilityManager.AesdkConfig.POS_MODE == 2 || UtilityManager.AesdkConfig.POS_MODE == 3)
                {
                    UtilityManager.AesdkMethod.SetGrayLogForGlobalContext(UtilityManager.AesdkConfig.BELTETRA_TERMINAL_ID, UtilityManager.AesdkConfig.BELTETRA_STORE_ID);
                }

                // Only the response length is logged, not its content.
                Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "GetInstallStatusRequest Response=>>" +
                    strResponse.Length
                    );
            }
			catch (Exception ex)
			{
                // Only the message is logged. The caller gets whatever strResponse held: empty if
                // the failure came before serialization, the full response if it came after.
                Log.Error(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessGetInstallStatusRequest: " + ex.Message);
			}

			return strResponse;
		}

		/// <summary>
		/// Runs on the background thread started by ProcessRequest. When all five offline counts
		/// are present, each is parsed and the matching upload categories are purged; when the
		/// request object is null, uploaded records of both kinds are deleted instead. A count that
		/// is not a valid integer makes Convert.ToInt32 throw, the catch logs it, and nothing is
		/// deleted for that request.
		/// </summary>
		public void DeleteOfflineDbRecords(int intThreadId, GetInstallStatusJsonRequest objRequest)
		{
			SnfDbHandler objSnFDbHandler = new SnfDbHandler();
			try
			{
				if (objRequest != null)
				{
					// The ?. on the first test handles a missing GetInstallStatusRequest or
					// OfflineTransCount. Because && stops at the first false, the later accesses
					// without ?. run only once both are known to be non-null. If any of the five
					// counts is null or empty, nothing is deleted.
					if (!String.IsNullOrEmpty(objRequest.GetInstallStatusRequest?.OfflineTransCount?.Sale) && !String.IsNullOrEmpty(objRequest.GetInstallStatusRequest.OfflineTransCount.Signature) &&
						!String.IsNullOrEmpty(objRequest.GetInstallStatusRequest.OfflineTransCount?.Reversal) && !String.IsNullOrEmpty(objRequest.GetInstallStatusRequest.OfflineTransCount?.Refund) &&
						!String.IsNullOrEmpty(objRequest.GetInstallStatusRequest.OfflineTransCount?.Void))
					{
						// Offline transaction count is not empty
						Int32 intSale = Convert.ToInt32(objRequest.GetInstallStatusRequest.OfflineTransCount.Sale);
						Int32 intSignature = Convert.ToInt32(objRequest.GetInstallStatusRequest.OfflineTransCount.Signature);
						Int32 intReversal = Convert.ToInt32(objRequest.GetInstallStatusRequest.OfflineTransCount.Reversal);
						Int32 intRefund = Convert.ToInt32(objRequest.GetInstallStatusRequest.OfflineTransCount.Refund);
						Int32 intVoid = Convert.ToInt32(objRequest.GetInstallStatusRequest.OfflineTransCount.Void);

						string strOfflineTransCount = "{Offline Sale: " + intSale + ", Offline Signature: " + intSignature + ", Offline Reversal: " + intReversal +
							", Offline Refund: " + intRefund + ", Offline Void: " + intVoid + "}";

						// The count summary is hex-encoded before it is logged.
						Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "SNF data on OfflineProcessing- " + UtilityManager.AesdkMethod.ConvertStringToHex(strOfflineTransCount));

						// Sale, refund and void share one purge: counts of 0, 0 and 2 sum to 2, so
						// "ALL" is skipped, while a signature count of 0 still purges "SIGNATURE"
						// on its own. The three checks are independent, so one request can trigger
						// several purges.
						if ((intSale + intRefund + intVoid) == 0)
						{
							// All sale transactions are uploaded
							objSnFDbHandler.DeleteDbRecordsAsParallelSnf("ALL", intThreadId);
						}

						if (intSignature == 0)
						{
							// All signature transactions are uploaded
							objSnFDbHandler.DeleteDbRecordsAsParallelSnf("SIGNATURE", intThreadId);
						}

						if (intReversal == 0)
						{
							// All reversal transactions are uploaded
							objSnFDbHandler.DeleteDbRecordsAsParallelSnf("REVERSAL", intThreadId);
						}
					}
				}
				else
				{
					// After reboot send delete confirmation for all the records
					Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "Deleting the pending transaction of BELTETRA");
					objSnFDbHandler.DeleteUploadedSnFRecords(true, string.Empty, string.Empty, "BOTH", intThreadId);
				}
			}
			catch (Exception ex)
			{
                Log.Error(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "Error in DeleteOfflineDbRecords: " + ex.Message);
			}
		}

		/// <summary>
		/// Counts arrive as JSON strings, not numbers; DeleteOfflineDbRecords parses Sale, Refund,
		/// Void, Signature and Reversal with Convert.ToInt32.
		/// </summary>
		public class OfflineTransCount
		{
			public string Sale
			{
				get; set;
			}
			public string Refund
			{
				get; set;
			}
			public string Void
			{
				get; set;
			}
			public string Signature
			{
				get; set;
			}
			public string TelbedorIVR
			{
				get; set;
			}
			public string ProcessorIVR
			{
				get; set;
			}
			public string Reversal
			{
				get; set;
			}
			public string FailedReversal
			{
				get; set;
			}
		}

		/// <summary>
		/// Payload of the PED request: ProcessRequest cuts SerialNo and TID to length, EnableEnc is
		/// stored as Reserved2, and OfflineTransCount drives the background purge.
		/// </summary>
		public class GetInstallStatusRequest
		{
			public string AuthenticationMode
			{
				get; set;
			}
			public string SoftwareVersion
			{
				get; set;
			}
			public string SerialNo
			{
				get; set;
			}
			public string OSVersion
			{
				get; set;
			}
			public string TID
			{
				get; set;
			}
			public string RebootReason
			{
				get; set;
			}
			public string EnableEnc
			{
				get; set;
			}
			public OfflineTransCount OfflineTransCount
			{
				get; set;
			}
		}
		/// <summary>
		/// Envelope whose single property name is the root JSON key, so the request body must take
		/// the form {"GetInstallStatusRequest":{...}}.
		/// </summary>
		public class GetInstallStatusJsonRequest
		{
			public GetInstallStatusRequest GetInstallStatusRequest
			{
				get; set;
			}
		}


		public class GetInstallStatusResponse
		{
			public string StatusMatrix
			{
				get; set;
			}
			public string SoftwareVersion
			{
				get; set;
			}
			public string POSID
			{
				get; set;
			}
			public string StoreID
			{
				get; set;
			}
			public string ZIPCode
			{
				get; set;
			}
			public string ADSDKSerialNumber
			{
				get; set;
			}
			public string ADSDKMacAddress
			{
				get; set;
			}
			public string ADSDKVersion
			{
				get; set;
			}
			public string CorporateID
			{
				get; set;
			}
			public string IPAddress
			{
				get; set;
			}
			public string DNS1Address
			{
				get; set;
			}
			public string DNS2Address
			{
				get; set;
			}
			public string GatewayAddress
			{
				get; set;
			}
			public string SubnetMaskAddress
			{
				get; set;
			}
		}

		/// <summary>
		/// The same envelope pattern for the reply, which serializes as
		/// {"GetInstallStatusResponse":{...}}.
		/// </summary>
		public class GetInstallStatusJsonResponse
		{
			public GetInstallStatusResponse GetInstallStatusResponse
			{
				get; set;
			}
		}
	}
}
