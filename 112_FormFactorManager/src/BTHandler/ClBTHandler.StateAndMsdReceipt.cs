/*
 * Builds MSD receipt details: two text lines giving the card brand, payment kind and entry method,
 * then the approval code, labelled in French or English. GetReceiptDetailsInfoForMSD calls
 * GetFullCardType to turn a short card-type code into a brand name. The class also holds static
 * state shared by every instance, such as the log prefix, transaction flags, per-brand data lists
 * and a timer. Both methods catch all exceptions, log them at Info level, and still return a
 * value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TransactionManager;
using log4net.Appender;
using log4net;
using log4net.Layout;
using log4net.Util;
using log4net.Config;
using log4net.Repository.Hierarchy;
using System.Data.OleDb;
using System.Reflection;
using System.Threading;
using ServiceManager;
using Ionic.Zip;
using System.Data.SqlClient;
using TransactionManager.MessageBuilder;
using System.Collections.Concurrent;
using System.Timers;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Renci.SshNet;
using System.Net.Mail;
using System.Management;
using System.Security.Principal;
using System.Reflection.Emit;
using System.Security.AccessControl;
using SelnoRo;
using static System.Net.Mime.MediaTypeNames;

namespace FormFactorManager.BTHandler
{
    public partial class ClBTHandler
    {
        /// <summary>
        /// The logger is named after the declaring type, found through reflection at class load.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        public static System.Collections.Hashtable htSpecVersion = new System.Collections.Hashtable();
        /// <summary>
        /// Prefixed to every log message written here.
        /// </summary>
        public static string THREAD_ID = "00000 - ";
        public static bool isE355Download = false;
        private static int INT_HOST_DEC_FAILED_COUNTER = 0;
        private static int INT_HOST_DEC_FAILED_COUNTER_DEFAULT = 0;
        public static string RequestEMVData = string.Empty;
        public static bool IsByPass = false;
        public static string strDCCCardNumber = string.Empty;
        public static string strEntryDataSource = string.Empty;
        public static string strAccountDataInfo = string.Empty;
        public static bool isDCCCard = false;
        /// <summary>
        /// Volatile so a thread reading the flag sees the latest write without taking a lock.
        /// </summary>
        public static volatile bool transactionInProcess = false;
        private static bool isACKReceived = true;
        private static int sentCounts = 0;
        public static ClAIDProcessing objInstallParams = null;
        private static List<Data> lstVisa = null;
        private static List<Data> lstMasterCard = null;
        private static List<Data> lstAmex = null;
        private static List<Data> lstDiscover = null;
        private static List<Data> lstCUP = null;
        private static List<Data> lstDNA = null;
        private static List<Data> lstJCB = null;
        private static List<Data> lstInterac = null;
        public static string strGCBLanguageIndicator = string.Empty;
        public static System.Timers.Timer binTimer = new System.Timers.Timer();
        public static volatile bool binUpgradeCheckInPregress = false;

        private enum WtsInfoClass : int
        {
            WTSUserName = 5,
            WTSDomainName = 7,
        }

        /// <summary>
        /// Used For MSD
        /// </summary>
        public TransactionManager.MessageBuilder.ReceiptDetails GetReceiptDetailsInfoForMSD(string strAmount, string strApprovalCode, string cardType, string entryMode, string strDate, string strTime, string strLanguageIndicator)
        {
            // Created outside the try so callers always get a non-null object. If any later step
            // throws, its ReceiptData list stays empty.
            TransactionManager.MessageBuilder.ReceiptDetails receiptDetails = new TransactionManager.MessageBuilder.ReceiptDetails();
            receiptDetails.ReceiptData = new List<TransactionManager.MessageBuilder.ReceiptData>();
            TransactionManager.MessageBuilder.ReceiptData receiptData = new TransactionManager.MessageBuilder.ReceiptData();
            receiptData.LanguageIndicator = strLanguageIndicator;
            
            try
            {
                string strCardData = string.Empty;
                string strApprovalCodeData = string.Empty;
                // Only "04" or "4" selects French labels. Any other value, including null or
                // empty, gives English.
                if (strLanguageIndicator == "04" || strLanguageIndicator == "4")
                {
                    //French
                    strCardData = "Carte:";
                    strApprovalCodeData = "Code de confirmation:";
                }
                else
                {
                    //English
                    strCardData = "CARD:";
                    strApprovalCodeData = "APPROVAL CODE:";
                }

                receiptData.ReceiptInfo = new TransactionManager.MessageBuilder.ReceiptInfo();
                receiptData.ReceiptInfo.Line = new List<string>();

                // An unrecognised code gives an empty brand, so "GCC" yields a line starting with
                // a space, e.g. "CARD: GIFT SWIPE".
                string strCardType = GetFullCardType(cardType);
                string strPaymentType = strCardType + " ";
                // Debit is decided by the third character. A code shorter than three characters,
                // or null, throws here. The catch then returns the details with no receipt line.
                if (cardType.Substring(2, 1) == "D")
                {
                    strPaymentType += "DEBIT";
                }
                else if (cardType == "GCC")
                {
                    strPaymentType += "GIFT";
                }
                else
                {
                    strPaymentType += "CREDIT";
                }
                strPaymentType += " ";

                // Entry mode "3" is keyed; "9", "10" and "11" are contactless MSD. Every other
                // value, including null, falls through to swipe.
                if (entryMode == "3")
                {
                    strPaymentType += "KEYED";
                }
                else if (entryMode == "9" || entryMode == "10" || entryMode == "11")
                {
                    strPaymentType += "CTLS MSD";
                }
                else
                {
                    strPaymentType += "SWIPE";
                }

                // The label and payment text are joined with no separator. For example, "MCD"
                // keyed in English gives "CARD:MASTERCARD DEBIT KEYED".
                receiptData.ReceiptInfo.Line.Add(strCardData + strPaymentType);
                receiptData.ReceiptInfo.Line.Add(strApprovalCodeData + strApprovalCode);

                // Added only after both lines are built, so a failure never leaves a half-filled
                // entry in the result.
                receiptDetails.ReceiptData.Add(receiptData);
            }
            catch (Exception ex)
            {
                log.Info("" + THREAD_ID + "Error in GetReceiptDetailsInfoForMSD : " + ex.Message);
            }

            return receiptDetails;
        }
        public string GetFullCardType(string cardType)
        {
            string strFullCardType = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(cardType))
                {
                    // Checks run in order on the first letter, case-insensitive. "ALC" is kept out
                    // of the AMEX branch so it reaches the ALIPAY check.
                    if (cardType.Substring(0, 1).ToUpper() == "V")
                        strFullCardType = "VISA";
                    else if (cardType.Substring(0, 1).ToUpper() == "M")
                        strFullCardType = "MASTERCARD";
                    else if (cardType.Substring(0, 1).ToUpper() == "A" && cardType.ToUpper() != "ALC")
                        strFullCardType = "AMEX";
                    else if (cardType.Substring(0, 1).ToUpper() == "N")
                        strFullCardType = "DISCOVER";
                    else if (cardType.Substring(0, 1).ToUpper() == "D")
                        strFullCardType = "DINNER";
                    else if (cardType.Substring(0, 1).ToUpper() == "J")
                        strFullCardType = "JCB";
                    else if (cardType.ToUpper() == "ALC")
                        strFullCardType = "ALIPAY";
                }
            }
            catch (Exception ex)
            {
                log.Info("" + THREAD_ID + "Error in GetFullCardType : " + ex.Message);
            }

            // Empty for null, empty or unmatched codes, and after a logged exception.
            return strFullCardType;
        }              
    }
}
