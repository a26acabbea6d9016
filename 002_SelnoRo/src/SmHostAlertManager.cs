/*
 * Turns an alert name into one call on a new ClSMAlertRequest, giving callers a single entry point
 * to raise or clear host, communication, chip and debit alerts. The name must exactly match one of
 * a fixed set of case labels, and each label routes to the request method of the same name. Most
 * labels pass the terminal ID from ServiceManager.UtilityManager.AESDK_CONFIG, plus whichever
 * optional arguments that alert needs. No state is kept between calls. Any exception is caught and
 * logged, so the caller is never told that an alert failed.
 */
using System;
using System.Reflection;
using TransactionManager;
using TransactionManager.StateManager;
using log4net;
using ServiceManager;

namespace SelnoRo
{
    /// <summary>
    /// Static, with only a static logger, so it needs no setup before CreateSmAlert is called.
    /// </summary>
    public static class SmHostAlertManager
    {
        // Logger Declaration
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region "Create SmAlert"

        /// <summary>
        /// Create SmAlert
        /// </summary>
        /// <param name="AlertCalledFor">string</param>
        /// <param name="terminalID">string</param>
        /// <param name="transTimeSpan">string - ""</param>
        /// <param name="intTransactionCount">string - ""</param>
        /// <param name="objSMRequestParameter">ClSMRequestParameter - null</param>
        /// <param name="ResponseText">string - ""</param>
        /// <param name="TransactionType">string - ""</param>
        /// <param name="Amount">string - ""</param>
        /// <param name="lastFourDigit">string - ""</param> 
        public static void CreateSmAlert(string AlertCalledFor, string terminalID, string transTimeSpan = "", string intTransactionCount = "", ClSMRequestParameter objSMRequestParameter = null, string ResponseText = "", string TransactionType = "", string Amount = "",string lastFourDigit = "")
        {
            // Errors from the request methods stop here and are only logged, so an alerting
            // problem does not propagate into the caller's own flow.
            try
            {
                // A fresh request object is built on every call, and nothing is reused across
                // alerts.
                ClSMAlertRequest objSMAlertRequest = new ClSMAlertRequest();

                // The string match is ordinal and case-sensitive. A name outside these labels,
                // including null or empty, matches no case, so no request is made and nothing is
                // logged.
                switch (AlertCalledFor)
                {
                    // Only this alert and the debit failure alert read transTimeSpan, which is
                    // forwarded exactly as given.
                    case "CreateDelayedTransResponseTimeAlert":
                        objSMAlertRequest.CreateDelayedTransResponseTimeAlert(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID, transTimeSpan);
                        break;
                    case "ResolveDelayedTransResponseTimeAlert":
                        objSMAlertRequest.ResolveDelayedTransResponseTimeAlert(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID);
                        break;
                    case "ResolveHostCommunicationFailureAlert":
                        objSMAlertRequest.ResolveHostCommunicationFailureAlert(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID);
                        break;
                    case "ResolveOfflineModeAlert":
                        objSMAlertRequest.ResolveOfflineModeAlert(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID);
                        break;
                    // Only this alert reads intTransactionCount. Its reason text is the fixed
                    // "COMMUNICATION ERROR", not ResponseText.
                    case "CreateOfflineModeAlert":
                        objSMAlertRequest.CreateOfflineModeAlert(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID, intTransactionCount, "COMMUNICATION ERROR");
                        break;
                    case "CreateHostCommunicationFailureAlert":
                        objSMAlertRequest.CreateHostCommunicationFailureAlert(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID);
                        break;
                    case "ResolveInvalidServerResponseAlert":
                        objSMAlertRequest.ResolveInvalidServerResponseAlert(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID);
                        break;
                    case "ResolveHostResponseTimeoutAlert":
                        objSMAlertRequest.ResolveHostResponseTimeoutAlert(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID);
                        break;
                    case "CreateHostResponseTimeoutAlert":
                        objSMAlertRequest.CreateHostResponseTimeoutAlert(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID);
                        break;
                    case "CreateInvalidServerResponseAlert":
                        objSMAlertRequest.CreateInvalidServerResponseAlert(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID);
                        break;
                    // This is the only case that uses objSMRequestParameter instead of the
                    // configured terminal ID. It is passed on as received, so a caller that leaves
                    // the null default sends null through. The status flag is local to this case.
                    case "CreatePOSCommunnicationFailure":
                        Boolean blnSMAlertStatus = false;
                        objSMAlertRequest.CreateSMAlertRequest(objSMRequestParameter, ref blnSMAlertStatus);
                        break;
                    // ResponseText carries the detail for this alert and for the
                    // processor-not-reachable alert.
                    case "CreateKeyExchangeFailureAlert":
                        objSMAlertRequest.CreateKeyExchangeFailureAlert(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID, ResponseText);
                        break;
                    case "ResolveKeyExchangeFailureAlert":
                        objSMAlertRequest.ResolveKeyExchangeFailureAlert(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID);
                        break;
                    case "CreateProcessorNotReachableAlert":
                        objSMAlertRequest.CreateProcessorNotReachableAlert(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID, ResponseText);
                        break;
                    case "ResolveProcessorNotReachableAlert":
                        objSMAlertRequest.ResolveProcessorNotReachableAlert(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID);
                        break;
                    // TransactionType and Amount are passed on as strings, with no formatting or
                    // checks here.
                    case "CreateChipErrorAlert":
                        objSMAlertRequest.CreateChipErrorAlert(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID, TransactionType, Amount);
                        break;
                    case "ResolveChipErrorAlert":
                        objSMAlertRequest.ResolveChipErrorAlert(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID);
                        break;
                    // This is the only alert that takes lastFourDigit. It also reuses
                    // transTimeSpan and ResponseText, so a complete alert needs all six values
                    // filled by the caller.
                    case "CreateDebitTransactionFailedAlert":
                        objSMAlertRequest.CreateDebitTransactionFailedAlert(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID, TransactionType, Amount, lastFourDigit, transTimeSpan, ResponseText);
                        break;
                    case "ResolveDebitTransactionFailedAlert":
                        objSMAlertRequest.ResolveDebitTransactionFailedAlert(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID);
                        break;
                }
            }
            catch (Exception ex)
            {
                // The text from GlobalVar.gThreadNo(1) starts the log line. Only ex.Message is
                // written, not the stack trace.
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Error in CreateSmAlert : " + ex.Message);    
            }
            
        }

        #endregion
    }
}
