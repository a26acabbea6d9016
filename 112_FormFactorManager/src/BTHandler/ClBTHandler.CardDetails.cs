/*
 * Extracts card numbers and entry modes from magnetic-stripe track data, drives the E355 pad to
 * capture a card, and builds the delimited track payload, cardholder code and amount strings that
 * go into host requests. Sequence and batch counters are kept only as file names under the
 * application's Data folder: the digits before the first dot are the counter, and the text after
 * ".sequence" or ".batch" keys it by terminal. GetSequence advances and renames its file on every
 * call, and RevrsalSequenceNumber calls it and subtracts one, so each reversal also moves the
 * stored counter. Several methods write shared instance fields such as strTrackCardNumber,
 * strTrack1Data, strTrack2Data and strBatchNum, and these keep their values on the instance after
 * the call. ParseJSONReponse takes a hex-encoded payload from between STX and ETX markers and
 * copies dotted numeric keys into a JSONPARAMS object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;
using System.Text.RegularExpressions;
using System.Management;
using System.Security.Cryptography;
using System.IO.Ports;
using log4net;
using Newtonsoft.Json;
using System.Net;
using System.Net.Security;
using System.Web;
using TransactionManager;
using ServiceManager;
using System.Web.Hosting;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.DirectoryServices.AccountManagement;
using System.Runtime.InteropServices;
using System.Web.Script.Serialization;

namespace FormFactorManager.BTHandler
{
    public partial class ClBTHandler
    {
        /// <summary>
        /// Get Card number from Get cardBIN Request
        /// </summary>
        /// <param name="objRequest"></param>
        /// <param name="Trackpresent"></param>
        /// <returns></returns>
        private string GetCardNumber(TransactionManager.MessageBuilder.APIGetDetails.GetCardBINRequest objRequest, int Trackpresent)
        {
            // Any exception is swallowed, such as a missing separator or a track too short for
            // Substring. The caller then gets whatever strTrackCardNumber held at that point,
            // which is empty when the failure came from the split or substring.
            try
            {
                // Reset first so that a failed or unmatched parse returns an empty string rather
                // than the previous card's number.
                strTrackCardNumber = string.Empty;

                // Modes 2, 3 and 4 all read track 2, so mode 4 (tracks 1 and 2 both present)
                // prefers track 2. Mode 3 also comes here, and if it has no track 2 the Split
                // throws and the empty result is returned. Mode 0 matches neither branch and
                // returns empty.
                if (Trackpresent == 3 || Trackpresent == 2 || Trackpresent == 4)
                {
                    strTrack2 = objRequest.TrackDataDetails.Track2Data;
                    // The account number is the part of track 2 before '='.
                    strTrack2Data = strTrack2.Split('=');
                    // Substring(1) drops the first character, the ';' start sentinel. For example,
                    // ";1234567890123456=2512..." gives "1234567890123456".
                    strTrackCardNumber = strTrack2Data[0].Substring(1, (strTrack2Data[0].Length - 1));
                }
                else if (Trackpresent == 1)
                {
                    strTrack1 = objRequest.TrackDataDetails.Track1Data;
                    // The account number is the part of track 1 before the first '^'.
                    strTrack1Data = strTrack1.Split('^');
                    // Substring(2) drops two leading characters, the '%' sentinel and the format
                    // code. For example, "%B1234567890123456^NAME^..." gives "1234567890123456".
                    strTrackCardNumber = strTrack1Data[0].Substring(2, (strTrack1Data[0].Length - 2));
                }
            }
            catch (Exception)
            {
            }
            return strTrackCardNumber;
        }
        /// <summary>
        /// Determines weather to make KB lookup or not
        /// </summary>
        /// <param name="objRequest"></param>
        /// <returns></returns>
        private int GetEntryMode(TransactionManager.MessageBuilder.APIGetDetails.GetCardBINRequest objRequest)
        {
            // Stays 0 when neither track 1 nor track 2 is present. Track 3 on its own also gives
            // 0, because no branch below tests it by itself.
            int Trackpresent = 0;

            // This branch and the next both give 4, so any request that carries tracks 1 and 2 is
            // mode 4 whether or not track 3 is present.
            if (!string.IsNullOrEmpty(objRequest.TrackDataDetails.Track1Data) && !string.IsNullOrEmpty(objRequest.TrackDataDetails.Track1Data) && !string.IsNullOrEmpty(objRequest.TrackDataDetails.Track2Data) && !string.IsNullOrEmpty(objRequest.TrackDataDetails.Track3Data))
            {
                Trackpresent = 4;
            }
            else if (!string.IsNullOrEmpty(objRequest.TrackDataDetails.Track1Data) && !string.IsNullOrEmpty(objRequest.TrackDataDetails.Track2Data))
            {
                Trackpresent = 4;
            }
            else if (!string.IsNullOrEmpty(objRequest.TrackDataDetails.Track2Data))
            {
                // Only track 2 is present, so the mode is 2, the value GetCardNumber reads through
                // its track 2 branch.
                Trackpresent = 2;
            }
            else if (!string.IsNullOrEmpty(objRequest.TrackDataDetails.Track1Data))
            {
                // Only track 1 is present, so the mode is 1, which GetCardNumber parses through
                // its '^' split.
                Trackpresent = 1;
            }

            return Trackpresent;
        }
        /// <summary>
        /// get card entry mode
        /// </summary>
        /// <param name="strtrackdata"></param>
        /// <returns></returns>
        private int GetEntryMode(string strtrackdata)
        {
            // Classifies a combined track string by separator, tested in this order. A '~' joins
            // several tracks (4), '^' is the track 1 field separator (1), '=' is the track 2
            // separator (2), and anything else is 3, the code GetCardTrackData uses for keyed or
            // empty data. For example, "B1234^NAME^2512~1234=2512" is 4 because '~' is checked
            // first, and "1234=2512" is 2.
            try
            {
                String strtraktdata = strtrackdata;
                if (strtrackdata.Contains("~")) return 4;
                if (strtrackdata.Contains("^")) return 1;
                if (strtrackdata.Contains("=")) return 2;
                return 3;
            }
            catch (Exception exp)
            {
                // A null argument throws on Contains and lands here, so it is treated as mode 3.
                log.Info(THREAD_ID + "Exception In GetEntryMode: " + exp.Message);
                return 3;
            }
        }
        /// <summary>
        /// To Get card details from E355 pad
        /// </summary>
        /// <returns></returns>
        private int GetCardDetailsFromE355(TransactionManager.MessageBuilder.APIGetDetails.GetCardBINRequest objGetCardBinRequest)
        {
            // The card mode comes from ClE355Communicator.cardType after the prompt. This method
            // itself sets 7 when the pad is not connected or the exchange throws.
            int cardMode = 0;
            try
            {
                // Reads the connection state first; prompting a disconnected pad is not attempted,
                // and that case is reported as mode 7 with an alert flag of 1.
                if (ClE355Communicator.Instance.IsPortConnected)
                {
                    // Runs the pad's card-BIN prompt with the tender amount and keyed-entry flag,
                    // and cardType is read only after this call returns.
                    ClE355Communicator.Instance.ProcessGetcardBin(objGetCardBinRequest.TenderAmount, objGetCardBinRequest.AllowKeyedEntry);
                    cardMode = ClE355Communicator.Instance.cardType;
                    // When the pad's AVS flag is "Y" and the mode is not 4, a further expiry-date
                    // prompt runs on the pad before the method goes on.
                    if (ClE355Communicator.strisAVSFlag == "Y" && cardMode != 4)
                    {
                        ClE355Communicator.Instance.PromptForExpiryDate("095", 5, 5, "99");
                    }
                    // The static AVS flag is cleared after each card so that a "Y" cannot carry
                    // into the next card's prompt.
                    ClE355Communicator.strisAVSFlag = "N";
                    log.Info(THREAD_ID + "ClE355Communicator CARDENTRYMODE : " + cardMode);

                    // For modes 1 and 9, PerformCardRemove runs on a background thread, so this
                    // method returns without waiting for it, and IsBackground keeps that thread
                    // from holding the process open at shutdown.
                    if (cardMode == 1 || cardMode == 9)
                    {
                        System.Threading.ThreadStart threadStart = new System.Threading.ThreadStart(ClE355Communicator.Instance.PerformCardRemove); Thread movecart = new Thread(threadStart); movecart.IsBackground = true; movecart.Start();
                    }

                    // When SMALLOW is set, an alert request is built even though the pad is
                    // connected, and Flag is "0" here against "1" in the not-connected branch
                    // below. The string uses '|' between groups and carries the terminal ID, alert
                    // type and p01_ fields with the configured COM port, baud rate, data size and
                    // parity.
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.SMALLOW)
                    {
                        bool bFlag = false;

                        String strSMRequest =
                           "&TID=" + ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID +

                           "|&Flag=" + "0" +
                           "|&AlertType=" + "e01" +
                           "|&p01_1=" + "~" +
                           "&p01_2=" + "~" +
                           "&p01_3=" + "~" +
                           "&p01_4=" + ServiceManager.UtilityManager.AESDK_CONFIG.COMPORT +
                           "~&p01_5=" + ServiceManager.UtilityManager.AESDK_CONFIG.BAUD_RATE +
                           "~&p01_6=" + ServiceManager.UtilityManager.AESDK_CONFIG.DATA_SIZE +
                           "~&p01_7=" + System.IO.Ports.Parity.None.ToString() + "";

                        // A new ClCommonFunctions is created for each call only to parse the alert
                        // string.
                        ClCommonFunctions objCommonFunctions = new ClCommonFunctions();
                        TransactionManager.StateManager.ClSMRequestParameter[] retParams =
                            objCommonFunctions.ParseSMRequest(strSMRequest, ref bFlag);
                        // Alerts go out only when ParseSMRequest leaves bFlag true through its ref
                        // argument; otherwise retParams is ignored.
                        if (bFlag)
                        {
                            // Each parsed parameter is sent as its own
                            // CreatePOSCommunnicationFailure alert call for the configured
                            // terminal.
                            for (int iCtr = 0; iCtr < retParams.Length; iCtr++)
                            {
                                objHostComunicator.GenericThreadAlertCall("CreatePOSCommunnicationFailure", ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID, string.Empty, string.Empty, retParams[iCtr], "", "", "", "");
                            }
                        }
                    }

                }
                else
                {
                    log.Info(THREAD_ID + "In GetCardDetailsFromE355 NOTCONNECTED");
                    // Mode 7 tells the caller that no card was read because the pad port is not
                    // connected.
                    cardMode = 7;
                    // This builds the same alert layout as the connected branch, but with Flag
                    // "1".
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.SMALLOW)
                    {
                        bool bFlag = false;

                        string strSMRequest =
                           "&TID=" + ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID +
                           "|&Flag=" + "1" +
                           "|&AlertType=" + "e01" +
                           "|&p01_1=" + "~" +
                           "&p01_2=" + "~" +
                           "&p01_3=" + "~" +
                           "&p01_4=" + ServiceManager.UtilityManager.AESDK_CONFIG.COMPORT +
                           "~&p01_5=" + ServiceManager.UtilityManager.AESDK_CONFIG.BAUD_RATE +
                           "~&p01_6=" + ServiceManager.UtilityManager.AESDK_CONFIG.DATA_SIZE +
                           "~&p01_7=" + System.IO.Ports.Parity.None.ToString() + "";

                        ClCommonFunctions objCommonFunctions = new ClCommonFunctions();
                        // Parsing here follows the same rules as above: nothing is sent unless
                        // bFlag comes back true.
                        TransactionManager.StateManager.ClSMRequestParameter[] retParams = objCommonFunctions.ParseSMRequest(strSMRequest, ref bFlag);
                        if (bFlag)
                        {
                            for (int iCtr = 0; iCtr < retParams.Length; iCtr++)
                            {
                                objHostComunicator.GenericThreadAlertCall("CreatePOSCommunnicationFailure", ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID, string.Empty, string.Empty, retParams[iCtr], "", "", "", "");
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Any exception, including one from the pad prompt or the alert calls, also
                // reports mode 7.
                cardMode = 7;
                // Calls ShowPleaseWait on the pad before logging, so the pad's display is reset
                // even after a failed exchange.
                ClE355Communicator.Instance.ShowPleaseWait();
                log.Info(THREAD_ID + "Exception in GetCardDetailsFromE355 : " + exp.Message);
            }
            return cardMode;
        }
        /// <summary>
        /// on receipt of getcardbin gets the sequence 
        /// </summary>
        /// <returns></returns>
        public string GetSequence(string strTelbedorTID)
        {
            // This default is returned when the file cannot be read. On a first call the create
            // branch stores "000001" as the file name and returns "000001", so the next call
            // returns "000002".
            string strSequenceNum = "000001";

            try
            {
                // The path already ends in "Data\\", and later concatenations add another
                // backslash, so built paths contain a doubled separator.
                string dataPath = AppDomain.CurrentDomain.BaseDirectory + "Data\\";
                string[] Sequencefiles;
                // The "*.sequence<key>" pattern finds the counter file for this key, and only the
                // first match is used.
                Sequencefiles = System.IO.Directory.GetFiles(dataPath, "*.sequence" + strTelbedorTID);
                if (Sequencefiles.Length > 0)
                {
                    System.IO.FileInfo fi3 = new System.IO.FileInfo(Sequencefiles[0]);
                    string strOldFileName = fi3.Name;
                    // The counter is the name up to the first '.', for example "000041" from
                    // "000041.sequenceT1P2". If long.Parse then fails, this text prefix is what
                    // gets returned.
                    strSequenceNum = strOldFileName.Remove(strOldFileName.IndexOf('.'));
                    // When the prefix is not a number, long.Parse throws here, the catch logs it,
                    // and the prefix text is returned unchanged.
                    long num = long.Parse(strSequenceNum);
                    num++;
                    // 41 becomes 42 and is padded to "000042". After 999999 the value grows to
                    // seven digits, because PadLeft only pads and never truncates.
                    strSequenceNum = num.ToString().PadLeft(6, '0');
                    string strNewFileName = dataPath + "\\" + strSequenceNum + ".sequence" + strTelbedorTID;
                    // The rename is the only thing that stores the new value. If Move throws, the
                    // incremented number is still returned but is not written, so the next call
                    // returns the same number again.
                    System.IO.File.Move(dataPath + "\\" + strOldFileName, strNewFileName);
                }
                else
                {
                    // The empty file only marks the counter in its name. The StreamWriter is
                    // closed at once so the file is not left open.
                    System.IO.StreamWriter strwrit = new System.IO.StreamWriter(dataPath + "\\" + "000001.sequence" + strTelbedorTID);
                    strwrit.Close();
                }
            }
            catch (Exception exp)
            {
                log.Info(THREAD_ID + "Exception in GetSequence : " + exp.Message);
            }
            return strSequenceNum;
        }

        /// <summary>
        /// Keeps a three-digit counter that wraps from 999 to 001. The lookup pattern ends in the
        /// key plus CardType, while the rename and the first-time file both use the key plus "PLC",
        /// so the two meet only when CardType is "PLC".
        /// </summary>
        public static string GetSequenceForPLCC(string strTelbedorTID, string CardType)
        {
            // Returned on a first call or on failure; the first call also creates
            // "001.sequence<key>PLC".
            string strSequenceNum = "001";
            try
            {
                string dataPath = AppDomain.CurrentDomain.BaseDirectory + "Data\\";
                string[] Sequencefiles;
                Sequencefiles = System.IO.Directory.GetFiles(dataPath, "*.sequence" + strTelbedorTID + CardType);
                if (Sequencefiles.Length > 0)
                {
                    System.IO.FileInfo fi3 = new System.IO.FileInfo(Sequencefiles[0]);
                    string strOldFileName = fi3.Name;
                    // The counter is read from the file name up to the first '.', as in
                    // GetSequence.
                    strSequenceNum = strOldFileName.Remove(strOldFileName.IndexOf('.'));
                    long num = long.Parse(strSequenceNum);
                    num++;
                    // 999 plus 1 gives 1000, which is reset to 1 and padded to "001".
                    if (num > 999)
                    {
                        num = 1;
                    }
                    strSequenceNum = num.ToString().PadLeft(3, '0');
                    // The rename is delegated to UpdatePLCCSequence, which looks for the file
                    // again by the "PLC" suffix and creates it if it is not found.
                    UpdatePLCCSequence(strSequenceNum, strTelbedorTID + "PLC");
                }
                else
                {
                    // A first-time file is created already holding "001", and "001" is returned,
                    // so the next call gives "002".
                    System.IO.StreamWriter strwrit = new System.IO.StreamWriter(dataPath + "\\" + "001.sequence" + strTelbedorTID + "PLC");
                    strwrit.Close();
                }
            }
            catch (Exception exp)
            {
                log.Info(THREAD_ID + "Exception in GetSequenceForPLCC : " + exp.Message);
            }
            return strSequenceNum;
        }

        /// <summary>
        /// The file name is the store. The first file that matches is renamed to the given number,
        /// and a new empty file is created if there is none. strTelbedorTID must already include any
        /// suffix, such as "PLC".
        /// </summary>
        public static void UpdatePLCCSequence(string strSequenceNum, string strTelbedorTID)
        {
            try
            {
                // The Data folder is resolved from the application base directory, in the same way
                // as in the other counter methods.
                string dataPath = AppDomain.CurrentDomain.BaseDirectory + "Data\\";
                string[] Sequencefiles;
                Sequencefiles = System.IO.Directory.GetFiles(dataPath, "*.sequence" + strTelbedorTID);
                if (Sequencefiles.Length > 0)
                {
                    System.IO.FileInfo fi3 = new System.IO.FileInfo(Sequencefiles[0]);
                    // FullName gives Move the absolute source path, which does not rely on the
                    // doubled separator used for the target.
                    string strOldFileName = fi3.FullName;
                    string strNewFileName = dataPath + "\\" + strSequenceNum + ".sequence" + strTelbedorTID;
                    // Only the first match is renamed, and any other files with the same suffix
                    // stay as they are. Failures are logged and not rethrown, so callers get no
                    // sign that the number was not stored.
                    System.IO.File.Move(strOldFileName, strNewFileName);
                }
                else
                {
                    // With no existing file, the given number is stored directly as a new empty
                    // file's name.
                    System.IO.StreamWriter strwrit = new System.IO.StreamWriter(dataPath + "\\" + strSequenceNum + ".sequence" + strTelbedorTID);
                    strwrit.Close();
                }
            }
            catch (Exception exp)
            {
                log.Info(THREAD_ID + "Exception in UpdatePLCCSequence : " + exp.Message);
            }
        }
        /// <summary>
        /// On Receipt of Getcard bin request to insert get the current batch number
        /// </summary>
        /// <returns></returns>
        public string GetBatch(string strTelbedorTID)
        {
            // Only reads the batch number and never changes it. The default "000001" is returned
            // on a first call, which also creates "000001.batch<key>", or when reading fails.
            string strbatchnumber = "000001";

            try
            {
                string dataPath = AppDomain.CurrentDomain.BaseDirectory + "Data\\";
                string[] Sequencefiles;
                // The search uses the ".batch" suffix, so the batch and sequence files for the
                // same key do not match each other.
                Sequencefiles = System.IO.Directory.GetFiles(dataPath, "*.batch" + strTelbedorTID);
                if (Sequencefiles.Length > 0)
                {
                    System.IO.FileInfo fi3 = new System.IO.FileInfo(Sequencefiles[0]);
                    string strBatchFileName = fi3.Name;
                    // The batch number is the name before the first '.'. Unlike GetSequence, it is
                    // not parsed, so any prefix text is returned as it is.
                    strbatchnumber = strBatchFileName.Remove(strBatchFileName.IndexOf('.'));
                }
                else
                {
                    System.IO.StreamWriter strwrit = new System.IO.StreamWriter(dataPath + "\\" + "000001.batch" + strTelbedorTID);
                    strwrit.Close();
                }
            }
            catch (Exception exp)
            {
                log.Info(THREAD_ID + "Exception in GetBatch : " + exp.Message);
            }

            return strbatchnumber;
        }

        /// <summary>
        /// Returns three fields joined by U+001C: the entry mode, the track or keyed payload, and
        /// the card number. On any exception it returns an empty string instead. It also sets
        /// strTrackCardNumber, strTrack1Data, strTrack2Data and, in debug mode, strPrintLog, and it
        /// removes sentinels from the request's own track fields as it goes.
        /// </summary>
        private string GetCardTrackData(TransactionManager.MessageBuilder.APITransDetails.TransRequest objRequest)
        {
            log.Info(THREAD_ID + "Inside GetCardTrackData : ");
            string strtrackdata = string.Empty;
            string strEntryMode = string.Empty;
            // Cleared so that branches which find no card number return an empty third field
            // rather than a previous card's number.
            strTrackCardNumber = string.Empty;
            bool IsTrack1 = false;
            bool IsTrack2 = false;

            try
            {
                // Type 6, or type 2 with an original ticket number in KB-only POS mode, sends only
                // empty keyed fields. A TransactionType that is not numeric makes int.Parse throw,
                // and the method returns an empty string.
                if (int.Parse(objRequest.TransactionType) == int.Parse("06") || (!string.IsNullOrEmpty(objRequest.OrigGaldeNoTicketNum) && ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == (int)UtilityManager.PosMode.KBOnly && (int.Parse(objRequest.TransactionType) == int.Parse("02"))))
                {
                    strEntryMode = "3";
                    // "%1D" is the URL-encoded 0x1D separator, so this is three empty keyed
                    // fields.
                    strtrackdata = "%1D%1D%1D";
                }
                else if (objRequest.TransactionType == "11" || objRequest.TransactionType == "18" || objRequest.TransactionType == "19" || objRequest.TransactionType == "12" || objRequest.TransactionType == "16" || objRequest.TransactionType == "17")
                {
                    // With no gift track 2, the gift card number is sent as a keyed entry (mode
                    // 3), followed by three separators.
                    if (string.IsNullOrEmpty(objRequest.GiftCardList.GiftCard.GiftTrack2Data))
                    {
                        strtrackdata = objRequest.GiftCardList.GiftCard.GiftCardNumber + "%1D" + "%1D" + "%1D";
                        strEntryMode = "3";
                        strTrackCardNumber = objRequest.GiftCardList.GiftCard.GiftCardNumber;

                        if (ServiceManager.UtilityManager.AESDK_CONFIG.LOG_DEBUG_MODE)
                        {
                            strPrintLog = "#" + objRequest.GiftCardList.GiftCard.GiftCardNumber + ";";
                        }
                    }
                    else
                    {
                        if (objRequest.TransactionType == "36")
                        {
                            strtrackdata = "%1D" + "%1D";
                            strEntryMode = "14";
                        }
                        else
                        {
                            // A swiped gift card sends its track 2 URL-encoded with entry mode 1.
                            strtrackdata = objClADSDKHandler.strUrlEncode(objRequest.GiftCardList.GiftCard.GiftTrack2Data);
                            strEntryMode = "1";
                        }
                    }
                }
                else
                {
                    // Track data is used only when the entry source is not "K". A keyed source
                    // falls to the next branch even if tracks are present.
                    if ((!string.IsNullOrEmpty(objRequest.TrackDataDetails.Track1Data) || !string.IsNullOrEmpty(objRequest.TrackDataDetails.Track2Data) || !string.IsNullOrEmpty(objRequest.TrackDataDetails.Track3Data)) && objRequest.EntrySource != "K")
                    {
                        if (!string.IsNullOrEmpty(objRequest.TrackDataDetails.Track1Data))
                        {
                            try
                            {
                                string st1 = objRequest.TrackDataDetails.Track1Data.Substring(0, 2);
                                int l1 = objRequest.TrackDataDetails.Track1Data.Length;
                                string e1 = objRequest.TrackDataDetails.Track1Data.Substring(l1 - 2, 2);//End Char
                            }
                            catch (Exception)
                            {
                                log.Error(THREAD_ID + "Exception Show Track 1 Char ");
                            }


                            // When both sentinels are present, the start marker is made the first
                            // character and the text between the markers is taken. Any '?' or '%'
                            // still left is then removed, so "%B1234^NAME^2512?" is stored as
                            // "B1234^NAME^2512".
                            if (objRequest.TrackDataDetails.Track1Data.Contains("%") && objRequest.TrackDataDetails.Track1Data.Contains("?"))
                            {
                                if (objRequest.TrackDataDetails.Track1Data[0] != '%')
                                {
                                    objRequest.TrackDataDetails.Track1Data = "%" + objRequest.TrackDataDetails.Track1Data;
                                }
                                objRequest.TrackDataDetails.Track1Data = ServiceManager.UtilityManager.GlobalVar.Between(objRequest.TrackDataDetails.Track1Data, "%", "?");

                                if (objRequest.TrackDataDetails.Track1Data.Contains("?"))
                                {
                                    objRequest.TrackDataDetails.Track1Data = objRequest.TrackDataDetails.Track1Data.Replace("?", string.Empty);
                                }
                                if (objRequest.TrackDataDetails.Track1Data.Contains("%"))
                                {
                                    objRequest.TrackDataDetails.Track1Data = objRequest.TrackDataDetails.Track1Data.Replace("%", string.Empty);
                                }
                            }
                            else if (objRequest.TrackDataDetails.Track1Data.Contains("%") && !objRequest.TrackDataDetails.Track1Data.Contains("?"))
                            {
                                // With only the start sentinel, every '%' is removed.
                                objRequest.TrackDataDetails.Track1Data = objRequest.TrackDataDetails.Track1Data.Replace("%", string.Empty);
                            }
                            else if (objRequest.TrackDataDetails.Track1Data.Contains("?") && !objRequest.TrackDataDetails.Track1Data.Contains("%"))
                            {
                                // With only the end sentinel, the track is cut at the first '?',
                                // so "B1234^NAME^2512?X" becomes "B1234^NAME^2512".
                                int tmpindex = objRequest.TrackDataDetails.Track1Data.IndexOf('?');
                                objRequest.TrackDataDetails.Track1Data = objRequest.TrackDataDetails.Track1Data.Substring(0, tmpindex);
                                if (objRequest.TrackDataDetails.Track1Data.Contains("?"))
                                {
                                    objRequest.TrackDataDetails.Track1Data = objRequest.TrackDataDetails.Track1Data.Replace("?", string.Empty);
                                }
                            }

                            // The cleaned track 1 starts the payload, and entry mode 1 holds
                            // unless track 2 or track 3 is added below.
                            strtrackdata = objRequest.TrackDataDetails.Track1Data;
                            IsTrack1 = true;
                            strEntryMode = "1";
                            // After the cleaning above, the first character is normally the format
                            // code and not '%', so the else branch drops one character:
                            // "B1234^NAME" gives "1234". A track reduced to an empty string throws
                            // here and the method returns empty.
                            if (objRequest.TrackDataDetails.Track1Data.Substring(0, 1) == "%")
                            {
                                strTrack1Data = objRequest.TrackDataDetails.Track1Data.Split('^');
                                strTrackCardNumber = strTrack1Data[0].Substring(2, (strTrack1Data[0].Length - 2));
                            }
                            else
                            {
                                strTrack1Data = objRequest.TrackDataDetails.Track1Data.Split('^');
                                strTrackCardNumber = strTrack1Data[0].Substring(1, (strTrack1Data[0].Length - 1));
                            }
                        }
                        if (!string.IsNullOrEmpty(objRequest.TrackDataDetails.Track2Data))
                        {

                            try
                            {
                                string st2 = objRequest.TrackDataDetails.Track2Data.Substring(0, 2);
                                int l2 = objRequest.TrackDataDetails.Track2Data.Length;
                                string e2 = objRequest.TrackDataDetails.Track2Data.Substring(l2 - 2, 2);//End Char
                            }
                            catch (Exception)
                            {
                                log.Error(THREAD_ID + "Exception Show Track 2 Char ");
                            }

                            // Track 2 gets the same sentinel cleaning, with ';' as the start
                            // marker and '?' as the end marker.
                            if (objRequest.TrackDataDetails.Track2Data.Contains(";") && objRequest.TrackDataDetails.Track2Data.Contains("?"))
                            {
                                if (objRequest.TrackDataDetails.Track2Data[0] != ';')
                                {
                                    objRequest.TrackDataDetails.Track2Data = ";" + objRequest.TrackDataDetails.Track2Data;
                                }
                                objRequest.TrackDataDetails.Track2Data = ServiceManager.UtilityManager.GlobalVar.Between(objRequest.TrackDataDetails.Track2Data, ";", "?");

                                if (objRequest.TrackDataDetails.Track2Data.Contains("?"))
                                {
                                    objRequest.TrackDataDetails.Track2Data = objRequest.TrackDataDetails.Track2Data.Replace("?", string.Empty);
                                }
                                if (objRequest.TrackDataDetails.Track2Data.Contains(";"))
                                {
                                    objRequest.TrackDataDetails.Track2Data = objRequest.TrackDataDetails.Track2Data.Replace(";", string.Empty);
                                }
                            }
                            else if (objRequest.TrackDataDetails.Track2Data.Contains("?") && !objRequest.TrackDataDetails.Track2Data.Contains(";"))
                            {
                                // With only the end sentinel, track 2 is cut at the first '?', so
                                // "1234=2512?X" becomes "1234=2512".
                                int tmpindex = objRequest.TrackDataDetails.Track2Data.IndexOf('?');
                                objRequest.TrackDataDetails.Track2Data = objRequest.TrackDataDetails.Track2Data.Substring(0, tmpindex);
                                if (objRequest.TrackDataDetails.Track2Data.Contains("?"))
                                {
                                    objRequest.TrackDataDetails.Track2Data = objRequest.TrackDataDetails.Track2Data.Replace("?", string.Empty);
                                }
                            }
                            else if (objRequest.TrackDataDetails.Track2Data.Contains(";") && !objRequest.TrackDataDetails.Track2Data.Contains("?"))
                            {
                                objRequest.TrackDataDetails.Track2Data = objRequest.TrackDataDetails.Track2Data.Replace(";", string.Empty);
                            }

                            // When track 1 is already in the payload, track 2 is appended after a
                            // '~' and the mode becomes 4. For example,
                            // "B1234^NAME^2512~1234=2512".
                            if (IsTrack1)
                            {
                                strtrackdata += "~" + objRequest.TrackDataDetails.Track2Data;
                                strEntryMode = "4";
                            }
                            else
                            {
                                strtrackdata = objRequest.TrackDataDetails.Track2Data;
                                strEntryMode = "2";
                            }

                            IsTrack2 = true;
                            // After cleaning, ';' is normally gone, so the else branch takes the
                            // whole field before '=' as the card number. This value overwrites any
                            // card number taken from track 1.
                            if (objRequest.TrackDataDetails.Track2Data.Substring(0, 1) == ";")
                            {
                                strTrack2Data = objRequest.TrackDataDetails.Track2Data.Split('=');
                                strTrackCardNumber = strTrack2Data[0].Substring(1, (strTrack2Data[0].Length - 1));
                            }
                            else
                            {
                                strTrack2Data = objRequest.TrackDataDetails.Track2Data.Split('=');
                                strTrackCardNumber = strTrack2Data[0];
                            }
                        }
                        // Track 3 is appended after a '~' when any other track came first;
                        // otherwise track 3 alone becomes the payload. Whenever track 3 is
                        // present, the mode is 4.
                        if (!string.IsNullOrEmpty(objRequest.TrackDataDetails.Track3Data))
                        {
                            if (IsTrack1)
                            {
                                if (IsTrack2)
                                {
                                    strtrackdata += "~" + objRequest.TrackDataDetails.Track3Data;
                                }
                                else
                                {
                                    strtrackdata += "~" + objRequest.TrackDataDetails.Track3Data;
                                }
                            }
                            else
                            {
                                if (IsTrack2)
                                {

                                    // With only track 2 before it, the payload is rebuilt from the
                                    // cleaned Track2Data, which matches what strtrackdata already
                                    // held.
                                    strtrackdata = objRequest.TrackDataDetails.Track2Data + "~" + objRequest.TrackDataDetails.Track3Data;
                                }
                                else
                                {
                                    strtrackdata = objRequest.TrackDataDetails.Track3Data;
                                } 
                            }
                            strEntryMode = "4";
                        }

                        // In debug mode, the card number is kept in strPrintLog, wrapped in '#'
                        // and ';'.
                        if (ServiceManager.UtilityManager.AESDK_CONFIG.LOG_DEBUG_MODE)
                        {
                            strPrintLog = "#" + strTrackCardNumber + ";";
                        }
                        // The joined track string, including the '~' separators, is URL-encoded as
                        // one value before it goes into the result.
                        strtrackdata = objClADSDKHandler.strUrlEncode(strtrackdata);
                    }
                    else if (objRequest.EntrySource == "K" || (!string.IsNullOrEmpty(objRequest.CardNumber)))
                    {
                        strEntryMode = "3";

                        strTrackCardNumber = objRequest.CardNumber;
                        // The keyed layout is number, expiry and CVV, each followed by "%1D". For
                        // example, "1234567890123456%1D2512%1D123%1D".
                        strtrackdata = objRequest.CardNumber + "%1D" + objRequest.ExpiryDate + "%1D" + objRequest.CVVData + "%1D";
                        if (ServiceManager.UtilityManager.AESDK_CONFIG.LOG_DEBUG_MODE)
                        {
                            strPrintLog = "#" + objRequest.CardNumber + ";";
                        }
                    }
                    else //no track and not a keyed entry
                    {
                        // Neither track data nor a card number is present, so the same empty keyed
                        // layout as a type 6 transaction is sent.
                        strEntryMode = "3";
                        strtrackdata = "%1D" + "%1D" + "%1D";
                    }
                }
            }
            catch (Exception exp)
            {
                log.Info(THREAD_ID + "EXception in GetCardTrackData :" + exp.Message);
                strtrackdata = "004";
                // An empty string marks failure, and in this case the three-field format is not
                // returned at all.
                return string.Empty;
            }
            log.Info(THREAD_ID + "GetCardTrackData entry mode : " + strEntryMode);
            // For example, "2" + U+001C + the encoded track 2 + U+001C + "1234567890123456".
            return strEntryMode + "\u001C" + strtrackdata + "\u001C" + strTrackCardNumber;
        }

        /// <summary>
        /// To Conver From Get polling requets to getcardbin for card fromatting a soft keys
        /// </summary>
        /// <param name="objRequest"></param>
        /// <returns></returns>
        private TransactionManager.MessageBuilder.APIGetDetails.GetCardBINRequest BuildGetcardBinFromTransRequest(TransactionManager.MessageBuilder.APITransDetails.TransRequest objRequest)
        {
            // Maps a transaction request onto a card-BIN request so the card can be read through
            // the BIN flow. It returns null when a card-not-present request has no entry source,
            // card number or KI to use.
            log.Info(THREAD_ID + "In BuildGetcardBinFromTransRequest");
            TransactionManager.MessageBuilder.APIGetDetails.GetCardBINRequest retObjRequest = new TransactionManager.MessageBuilder.APIGetDetails.GetCardBINRequest();

            retObjRequest.POSID = objRequest.POSID;
            retObjRequest.APPID = objRequest.APPID;
            retObjRequest.CCTID = objRequest.CCTID;

            // This default is always replaced by one of the two branches below.
            string amt = "10.00";
            if (objRequest.TransAmountDetails.TransactionTotal.Contains("~"))
            {
                // When the total holds '~'-separated parts, the second part is the tender amount,
                // so "5.00~12.50" gives "12.50".
                string[] tenderArray = objRequest.TransAmountDetails.TransactionTotal.Split('~');
                amt = tenderArray[1];
            }
            else
            {
                amt = objRequest.TransAmountDetails.TransactionTotal;
            }

            retObjRequest.TenderAmount = amt;
            retObjRequest.HeaderMessage = "Insert or Swipe Card";
            // This "Both" value is always overwritten, because every branch below sets LookUpFlag.
            retObjRequest.LookUpFlag = ((int)UtilityManager.BTCardLookupType.Both).ToString();
            retObjRequest.AllowKeyedEntry = "N";
            retObjRequest.ADSDKSpecVer = objRequest.ADSDKSpecVer;

            retObjRequest.CardDataInfo = new TransactionManager.MessageBuilder.CardDataInfo();
            retObjRequest.CardDataInfo.CardDataSource = objRequest.CardDataInfo.CardDataSource;

            // Card-not-present requests choose keyboard lookup or KI-pad lookup depending on the
            // entry source and the fields supplied.
            if (objRequest.CardPresent == "N")
            {
                // Source "M" with a card number is turned into a keyed "K" entry. Source "M"
                // without a number allows keyed entry on the pad instead.
                if (objRequest.EntrySource == "M")
                {
                    if (!string.IsNullOrEmpty(objRequest.CardNumber))
                    {
                        retObjRequest.CardNumber = objRequest.CardNumber;
                        retObjRequest.EntrySource = "K";
                        retObjRequest.LookUpFlag = ((int)UtilityManager.BTCardLookupType.KeyBoard).ToString();
                    }
                    else
                    {
                        retObjRequest.AllowKeyedEntry = "Y";
                        retObjRequest.LookUpFlag = ((int)UtilityManager.BTCardLookupType.KeyBoard).ToString();
                    }
                }
                else if (objRequest.EntrySource == "K" || objRequest.EntrySource == "B")
                {
                    retObjRequest.CardNumber = objRequest.CardNumber;
                    retObjRequest.EntrySource = objRequest.EntrySource;
                    retObjRequest.LookUpFlag = ((int)UtilityManager.BTCardLookupType.KeyBoard).ToString();
                }
                else
                {
                    // Any other source needs both KI and KIType to use KI-pad lookup; otherwise
                    // null is returned and no card-BIN request is built.
                    if (!string.IsNullOrEmpty(objRequest.KI) && !string.IsNullOrEmpty(objRequest.KIType))
                    {
                        retObjRequest.LookUpFlag = ((int)UtilityManager.BTCardLookupType.KIPad).ToString();
                        retObjRequest.AllowKeyedEntry = "N";
                    }
                    else
                    {
                        retObjRequest = null;
                        log.Info(THREAD_ID + "In BuildGetcardBinFromTransRequest3");
                        return retObjRequest;
                    }
                }
            }
            else
            {
                // Card-present requests always use keyboard lookup with keyed entry off, and they
                // copy the card number only for sources "K" and "B".
                if (objRequest.EntrySource == "K" || objRequest.EntrySource == "B")
                {
                    retObjRequest.CardNumber = objRequest.CardNumber;
                    retObjRequest.EntrySource = objRequest.EntrySource;
                }

                retObjRequest.LookUpFlag = ((int)UtilityManager.BTCardLookupType.KeyBoard).ToString();
                retObjRequest.AllowKeyedEntry = "N";
            }
            retObjRequest.KI = objRequest.KI;
            retObjRequest.KIType = objRequest.KIType;
            retObjRequest.ClerkID = retObjRequest.ClerkID;

            // The validation fields are set to empty strings, not left null.
            retObjRequest.CustomerInfoValidation = new TransactionManager.MessageBuilder.APIGetDetails.CustomerInfoValidation();
            retObjRequest.CustomerInfoValidation.ValidateEmail = "";
            retObjRequest.CustomerInfoValidation.ValidatePhoneNum = "";
            retObjRequest.CustomerInfoValidation.ValidateZipCode = "";

            return retObjRequest;
        }
        /// <summary>
        /// On encountering a timeout generates a sequence number by decrementing the current sequence number
        /// </summary>
        /// <returns></returns>
        private string RevrsalSequenceNumber(TransactionManager.MessageBuilder.APITransDetails.TransRequest objRequest, ref string strReversal_Identifier, ref string strReversal_Reason)
        {
            // Sets the reversal identifier "T" and reason "21" on the caller's variables through
            // ref, and stores the current batch in strBatchNum.
            log.Info(THREAD_ID + "In Reversal Transaction  ");
            strReversal_Identifier = "T";
            strReversal_Reason = "21";

            strBatchNum = GetBatch(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID);
            // GetSequence advances and renames the stored counter under TERMINAL_ID plus POSID
            // before this method subtracts one.
            string strSeqNum = GetSequence(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID + objRequest.POSID);
            log.Info(THREAD_ID + "Original Sequence No  " + strSeqNum);
            // There is no catch here, so a sequence value that is not numeric throws to the
            // caller.
            long num = long.Parse(strSeqNum);
            // For example, a stored "000041" is advanced to "000042", and "000041" is returned. On
            // a first call the new file returns "000001", so "000000" is returned.
            strSeqNum = (num - 1).ToString().PadLeft(6, '0');
            log.Info(THREAD_ID + "Reversal Sequence No  " + strSeqNum);
            return strSeqNum;
        }

        /// <summary>
        /// To Format the card holder as required in track 2 information in polling requests
        /// </summary>
        /// <param name="objRequest"></param>
        /// <returns></returns>
        private string GetCardHolderId(TransactionManager.MessageBuilder.APITransDetails.TransRequest objRequest)
        {
            string CardHolderInfo = string.Empty;
            // Normalises the type by int.Parse and writes it back to the request, so "01" becomes
            // "1" for the comparisons below and for later readers of the request. This runs before
            // the try, so a type that is not numeric throws to the caller.
            objRequest.TransactionType = int.Parse(objRequest.TransactionType).ToString();
            try
            {
                // int.Parse("01").ToString() is "1", which matches the normalised type. Sale-like
                // types map to "1".
                if (objRequest.TransactionType == int.Parse("01").ToString())//Sale Request
                {
                    CardHolderInfo = "1";
                }
                else if (objRequest.TransactionType == int.Parse("02").ToString())//Sale Cash
                {
                    CardHolderInfo = "1";
                }
                else if (objRequest.TransactionType == int.Parse("05").ToString())//Refund Sale
                {
                    CardHolderInfo = "1";
                }
                else if (objRequest.TransactionType == "21")//Authorization
                {
                    // Authorization and its completion map to "3".
                    CardHolderInfo = "3";
                }
                else if (objRequest.TransactionType == "22")//Authoriztaion completion
                {
                    CardHolderInfo = "3";
                }
                else if (objRequest.TransactionType == "241")//AVS Request
                {
                    // AVS types 241 to 246 (except 245) map to "8".
                    CardHolderInfo = "8";
                }
                else if (objRequest.TransactionType == "242")//AVS addition
                {
                    CardHolderInfo = "8";
                }
                else if (objRequest.TransactionType == "243")//AVS Reauthorisation
                {
                    CardHolderInfo = "8";
                }
                else if (objRequest.TransactionType == "244")//AVS Reversal
                {
                    CardHolderInfo = "8";
                }
                else if (objRequest.TransactionType == "246")//AVS Capture Completion
                {
                    CardHolderInfo = "8";
                }
                else if (objRequest.TransactionType == "41")//Recurring
                {
                    // Recurring, incremental and void types map to "4".
                    CardHolderInfo = "4";
                }
                else if (objRequest.TransactionType == "42")//Recurring add
                {
                    CardHolderInfo = "4";
                }
                else if (objRequest.TransactionType == "43")//Recurring Sale completion
                {
                    CardHolderInfo = "4";
                }
                else if (objRequest.TransactionType == "44")//Recurring Reauthorisation
                {
                    CardHolderInfo = "4";
                }
                else if (objRequest.TransactionType == "45")//Recurring reversal
                {
                    CardHolderInfo = "4";
                }
                else if (objRequest.TransactionType == "46")//Recurring capture completion
                {
                    CardHolderInfo = "4";
                }
                else if (objRequest.TransactionType == "47")//Removal
                {
                    // Removal, type 47, depends on the POS mode: "4" in KB-only mode, otherwise
                    // "1".
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == (int)UtilityManager.PosMode.KBOnly)
                    {
                        CardHolderInfo = "4";
                    }
                    else
                    {
                        CardHolderInfo = "1";
                    }
                }
                else if (objRequest.TransactionType == "49")//Recurring Authorisation  
                {
                    CardHolderInfo = "4";
                }
                else if (objRequest.TransactionType == "50")//Incremental recurring Authorisation 
                {
                    CardHolderInfo = "4";
                }
                else if (objRequest.TransactionType == "52")//Recurring Sale request
                {
                    CardHolderInfo = "4";
                }
                else if (objRequest.TransactionType == "53")//Incremental recurring request
                {
                    CardHolderInfo = "4";
                }
                else if (objRequest.TransactionType == "54")//Void request
                {
                    CardHolderInfo = "4";
                }
                else if (objRequest.TransactionType == "55")//convenience sale request
                {
                    CardHolderInfo = "1";
                }
                else if (objRequest.TransactionType == int.Parse("03").ToString())//ReturnRequest
                {
                    CardHolderInfo = "1";
                }
                else if (objRequest.TransactionType == int.Parse("04").ToString())//ReAuthorisationAmountRequest
                {
                    CardHolderInfo = "1";
                }
                else if (objRequest.TransactionType == "56")//incremental Authorisation
                {
                    CardHolderInfo = "4";
                }
                else if (objRequest.TransactionType == "57")//Incremental capture
                {
                    CardHolderInfo = "4";
                }
                else if (objRequest.TransactionType == int.Parse("06").ToString())//Reversal Request
                {
                    CardHolderInfo = "1";
                }
                else if (objRequest.TransactionType == "91")
                {
                    // Type 91 is the only type that maps to "6".
                    CardHolderInfo = "6";
                }
                else if (objRequest.TransactionType == "8")//Tip Adjustment
                {
                    CardHolderInfo = "1";
                }
                else if (objRequest.TransactionType == "201" || objRequest.TransactionType == "202" || objRequest.TransactionType == "212")//BatchClose 1  //BatchClose 2 
                {
                    // Types 201, 202 and 212 map to "5".
                    CardHolderInfo = "5";
                }
                else
                {
                    // Any type not listed above gets "0".
                    CardHolderInfo = "0";
                }

            }
            catch (Exception exp)
            {
                CardHolderInfo = "0";
                log.Error(THREAD_ID + "Exception in GetCardHolderId : " + exp.Message);
            }
            return CardHolderInfo;
        }
        /// <summary>
        /// To form a amount as required in polling messages
        /// </summary>
        /// <param name="strAmount"></param>
        /// <returns></returns>
        public string GetAmountInHostFormat(string strAmount, int inThreadID)
        {
            string amt = strAmount;
            try
            {
                double dblAmount = System.Convert.ToDouble(strAmount);
                // Both branches use the same format, so zero comes out as "0.00" like any other
                // amount.
                if (dblAmount == 0)
                {
                    amt = dblAmount.ToString("0.00");
                }
                else
                {
                    amt = dblAmount.ToString("0.00");
                }
            }
            catch (Exception exp)
            {
                log.Info(THREAD_ID + "Exception in GetAmountInHostFormat : " + exp.Message);
                // Text that cannot be parsed also gives "0.00".
                return amt = "0.00";
            }
            return amt;
        }


        /// <summary>
        /// Method to extract all data from the JSOn Response sent from the Server
        /// </summary>
        /// <returns></returns>
        public ServiceManager.UtilityManager.JSONPARAMS ParseJSONReponse(string strResponse)
        {
            // Keys that are missing leave their fields unset. An exception partway through returns
            // the object with only the fields read before the failure.
            ServiceManager.UtilityManager.JSONPARAMS objJson = new ServiceManager.UtilityManager.JSONPARAMS();
            try
            {
                string RESPONSE = string.Empty;
                // Only the text between the literal "STX" and "ETX" markers is used, and it is
                // hex-decoded into the key-value text.
                RESPONSE = ServiceManager.UtilityManager.GlobalVar.Between(strResponse, "STX", "ETX");
                string strResp = ServiceManager.UtilityManager.UtilsMethods.HexToString(RESPONSE);
                // This is a plain text split, not a JSON parser. Every brace is removed and the
                // text is split on every comma, so a value that itself contains a comma is split
                // into separate entries.
                string[] RESP_ARR = strResp.Replace("{", "").Replace("}", "").Trim().Split(',');
                foreach (string val in RESP_ARR)
                {
                    // Quotes are removed and each entry is split only at its first ':', so a value
                    // such as "host:9000" keeps its colon. An entry with no ':' has no second
                    // element, and if its key matches below, the index throws and ends parsing.
                    string[] KEY_VAL = (val.Trim().Replace("\"", "")).Split(new char[] { ':' }, 2);
                    // Keys are dotted numeric tags compared exactly after trimming. Unknown tags
                    // are ignored, and a repeated tag overwrites the earlier value.
                    if (KEY_VAL[0].Trim() == "92.1.5") objJson.GALDENO_SECONDARY_PORT = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "92.1.4") objJson.GALDENO_PRIMARY_PORT = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "92.1.3") objJson.GALDENO_SECONDARY_URL = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "92.1.2") objJson.GALDENO_PRIMARY_URL = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "72.2") objJson.RESPONSE_CODE = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "72.6") objJson.RESPONSE_TEXT = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "1.1") objJson.MERCHANT_ID = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "1.2") objJson.STORE_ID = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "1.3") objJson.TERMINAL_ID = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "1.4") objJson.ZIP_CODE = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "2.1") objJson.SERIAL_NUMBER = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "3.5") objJson.Software_Version = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "71.3.8") objJson.HOST_PATH = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "71.3.6") objJson.HOST_IP = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "71.3.10") objJson.HOST_USERNAME = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "71.3.11") objJson.HOST_PASSWORD = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "71.3.7") objJson.PORT_NUMBER = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "71.3.5") objJson.FILE_NAME = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "92.6.1") objJson.ALLOW_SNF = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "92.6.3") objJson.SNF_TRANSACTION_LIMIT = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "92.6.6") objJson.SNF_BATCH_LIMIT = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "4.63") objJson.RSA_FLAG = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "75.4") objJson.AES_KEY = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "75.5") objJson.RSA_KEY = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "71.3.2") objJson.DownloadDate = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "71.3.3") objJson.DownloadTime = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "71.2") objJson.AutoDownloadFlag = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "71.3.9") objJson.DownloadType = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "4.1") objJson.TRANSTYPE = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "4.5") objJson.TRANSAMOUNT = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "4.11") objJson.TRANSTOTALAMOUNT = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "4.24") objJson.OFFLINETICKETNO = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "4.15") objJson.CARDHOLDERIDCODE = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "4.23") objJson.REVERSALIDENTIFIER = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "4.39") objJson.REVERSALREASON = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "4.2") objJson.TRANSSEQUENCENUMBER = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "4.29") objJson.OL_GALDENOTICKETNO = KEY_VAL[1].Trim();
                    else if (KEY_VAL[0].Trim() == "4.30") objJson.OF_GALDENOTICKETNO = KEY_VAL[1].Trim();
                }
            }
            catch (Exception exp)
            {
                // The error is logged without THREAD_ID, and the partly filled object is still
                // returned.
                log.Error("In Parsing JSON response : " + exp.Message.ToString());
            }
            return objJson;
        }
    }
}
