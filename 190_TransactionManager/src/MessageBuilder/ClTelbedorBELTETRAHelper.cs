/*
 * Frames, encrypts, decrypts and parses the '<<STX>>…<<ETX>>' text messages exchanged with
 * BELTETRA terminals, and runs the background housekeeping around them. Static tables are shared
 * by every instance: a terminal ID to IP map read from termconfig.cfg, per-IP encryption flags
 * loaded from the database, and per-IP last-contact times. CanEncryptRequest resolves a terminal
 * through the first table and reads its flag from the second, and DoEncryptRequest and
 * DecryptBELTETRAResponse rely on the field order that BuildBELTETRARequest writes. Busy terminal
 * pairs are marked by 'source-destination.lock' files in a Locks folder. A 59-second timer closes
 * and deletes stale locks, and a second 59-second timer runs the daily log upload and the daily
 * restart, both skipping terminals that hold a lock. GetSCPDetailsForSlave builds the hex-wrapped
 * upload-details reply for a slave back office.
 */
using AESDK.AES;
using log4net;
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using System.Reflection;
using System.Net.Sockets;
using ServiceManager.UtilityManager;
using System.Data;
using System.Threading;
using ServiceManager.LoggerManager;
using System.Diagnostics;
using TransactionManager.TransactionHandler;
using TransactionManager.DbManager;
using UtilityManager = ServiceManager.UtilityManager;

namespace TransactionManager.MessageBuilder
{
    /// <summary>
    /// Each instance keeps its own lock lifetime, restart minute and htTermCount, while htConfig,
    /// htEncryptionStatus and htConnectivityCheck are static. Timers started from two instances
    /// therefore act on the same lock folder and the same shared tables.
    /// </summary>
    public class ClTelbedorBELTETRAHelper
    {
        /// <summary>
        /// Class-wide log4net logger. Most messages go through WriteLog and WriteErrorLog, which
        /// add a zero-padded client prefix; the upload and slave paths also call it directly with a
        /// GlobalVar.gThreadNo prefix.
        /// </summary>
        static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Static map from terminal ID (the third field of a termconfig.cfg line) to terminal IP
        /// (the second field). GetConfiguredCCTIP clears and refills it and CanEncryptRequest reads
        /// it. CloseTransRequestBuilder and the timer paths read GlobalVar.htConfig instead.
        /// </summary>
        static Hashtable htConfig = new Hashtable();
        /// <summary>
        /// Static map from terminal IP to an encryption flag string. LoadHashFromDb fills and
        /// refreshes it and CanEncryptRequest reads it. Entries are added or replaced but never
        /// removed, so an IP that disappears from the database keeps its last flag for the life of
        /// the process.
        /// </summary>
        static Hashtable htEncryptionStatus = new Hashtable();
        /// <summary>
        /// Public static map from terminal IP to the local DateTime of its last contact, written by
        /// ModifyConnectivityStatus. When no terminals are configured, CanEncryptRequest and both
        /// log-upload paths take its first key as the terminal. Hashtable order is unspecified, so
        /// with several IPs present which one counts as first is not defined.
        /// </summary>
        public static Hashtable htConnectivityCheck = new Hashtable();
        /// <summary>
        /// Minute of the hour at which CheckAutoRestart restarts the service. The default is 30,
        /// and the constructor replaces it with the last two digits of STORE_ID modulo 60.
        /// </summary>
        public int inKeyExchangeMins = 30;
        /// <summary>
        /// Age in minutes after which DeleteOldLockFiles treats a lock file as stale. The
        /// constructor overwrites this default with CCTLOCKDURATION.
        /// </summary>
        int inLockDuration = 4;// in minutes
        /// <summary>
        /// Assigned from GlobalVar.htConfig in StartOldLockCheckTimer. DeleteOldLockFiles sends
        /// close requests only when this holds more than one entry, and it stays empty until that
        /// timer method has run.
        /// </summary>
        Hashtable htTermCount = new Hashtable();

        /// <summary>
        /// Reads the lock lifetime from configuration and derives the restart minute from the store
        /// ID. Stores whose IDs end in different digits therefore restart at different minutes of
        /// the same hour.
        /// </summary>
        public ClTelbedorBELTETRAHelper()
        {
            inLockDuration = ServiceManager.UtilityManager.AESDK_CONFIG.CCTLOCKDURATION;

            if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.AESDK_CONFIG.STORE_ID))
            {
                try
                {
                    // Example: STORE_ID '1234' gives '34' and a minute of 34; '0075' gives 75 % 60
                    // = 15. A store ID shorter than two characters makes Substring throw, and
                    // non-digit endings make int.Parse throw. Both are logged and the default 30
                    // stays.
                    string str = ServiceManager.UtilityManager.AESDK_CONFIG.STORE_ID.Substring(ServiceManager.UtilityManager.AESDK_CONFIG.STORE_ID.Length - 2);
                    inKeyExchangeMins = int.Parse(str) % 60;
                }
                catch (Exception ex)
                {
                    WriteErrorLog(1, "Error calculating key exchange minutes" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Rebuilds the shared htConfig from termconfig.cfg in the application base directory and
        /// returns that shared table itself. Other callers therefore see the same contents. Any
        /// read failure is logged and whatever was loaded up to that point is returned.
        /// </summary>
        public Hashtable GetConfiguredCCTIP()
        {
            try
            {
                // The table is cleared before reading, so IDs removed from the file disappear. If
                // the file does not exist, the table ends up empty rather than keeping old
                // entries.
                htConfig.Clear();
                string filepath = AppDomain.CurrentDomain.BaseDirectory + "termconfig.cfg";
                if (File.Exists(filepath))
                {
                    // open the file containing the term config list
                    StreamReader streamReader = new StreamReader(filepath);
                    string line = streamReader.ReadLine();

                    while (line != null)
                    {
                        // Both '=' and ',' act as separators, so a line 'NAME=ip,id' splits into
                        // NAME, ip and id. The third field becomes the key and the second the
                        // value. Lines with fewer than three fields, blank lines included, are
                        // skipped, and fields after the third are ignored.
                        string[] line2Data = line.Replace('=', ',').Split(',');
                        if (line2Data.Length > 2)
                        {
                            // Hashtable.Add throws on a key already present. A repeated terminal
                            // ID therefore ends the read at that line, keeps the entries added
                            // before it, and logs the exception.
                            htConfig.Add(line2Data[2].Trim(), line2Data[1].Trim());
                        }
                        line = streamReader.ReadLine();
                    }
                    streamReader.Close();

                    WriteLog(1, "No. of terminals configured : " + htConfig.Count.ToString());
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(1, "Exception in GetConfiguredCCTIP : " + ex.Message);
            }
            return htConfig;
        }

        /// <summary>
        /// Records the current local time as the last contact for sourceIP, inserting a new entry
        /// or overwriting the old one. A null sourceIP makes the Hashtable call throw, and that
        /// exception is only logged.
        /// </summary>
        public void ModifyConnectivityStatus(string sourceIP)
        {
            try
            {
                if (htConnectivityCheck.ContainsKey(sourceIP))
                    htConnectivityCheck[sourceIP] = DateTime.Now;
                else
                    htConnectivityCheck.Add(sourceIP, DateTime.Now);
            }
            catch (Exception ex)
            {
                WriteErrorLog(1, "Error loading htBeltetraRebootStatus hash table : " + ex.Message);
            }
        }

        /// <summary>
        /// Merges the IP-to-flag pairs returned by DbHandler.GetEncryptionDetails into the shared
        /// htEncryptionStatus. New keys are added, existing keys take the database value, and keys
        /// absent from the result are left untouched. A failure part-way, including one from the
        /// database call, is logged and leaves the entries merged so far in place.
        /// </summary>
        public void LoadHashFromDb()
        {
            DbHandler dbh = new DbHandler();
            Hashtable htTemp = new Hashtable();

            try
            {
                htTemp = dbh.GetEncryptionDetails();
                foreach (DictionaryEntry item in htTemp)
                {
                    // Remove followed by Add replaces the value of an existing key, with the same
                    // effect as assigning through the indexer. A null key matches neither branch
                    // and is skipped.
                    if (item.Key != null && !htEncryptionStatus.Contains(item.Key))
                        htEncryptionStatus.Add(item.Key, item.Value);
                    else if (item.Key != null && htEncryptionStatus.Contains(item.Key))
                    {
                        htEncryptionStatus.Remove(item.Key);
                        htEncryptionStatus.Add(item.Key, item.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(1, "Error loading htEncryptionStatus hash table : " + ex.Message);
            }
        }

        /// <summary>
        /// Encrypts only the body of the TxnDetails field of a framed request, leaving the frame,
        /// DateTime, EncFlag and the other fields readable. The AES key is
        /// GlobalVar.CONSTENCRYPTKEY followed by the request's own DateTime value, so the receiving
        /// side can rebuild it from the message. The result is an empty string if any step throws.
        /// </summary>
        public string DoEncryptRequest(string requestForEncryption)
        {
            string encryptedResult = string.Empty;
            string encryptkey = string.Empty;
            string strTmpeText = string.Empty;

            try
            {
                // Fields are located by the markers on either side of them. This only works while
                // the fields keep the adjacent order that BuildBELTETRARequest writes: DateTime
                // before EncFlag, and TxnDetails before ISOParam.
                string strDate = requestForEncryption.Between("&DateTime=", "&EncFlag=");
                string txnDetails = requestForEncryption.Between("&TxnDetails=", "&ISOParam=");
                encryptkey = ServiceManager.UtilityManager.GlobalVar.CONSTENCRYPTKEY + strDate;
                // TxnDetails is split after its first '>'. For '<TransRequest>&POSID=01…' the
                // opening tag '<TransRequest>' stays plain and '&POSID=01…' is encoded. If there
                // is no '>', IndexOf gives -1, the plain part is empty and the whole field is
                // encoded.
                string strFirstPart = txnDetails.Substring(0, txnDetails.IndexOf('>') + 1);
                string strToBeEncrypted = txnDetails.Substring(txnDetails.IndexOf('>') + 1);

                // Flag 05 uses AES with the 'Base64Enode' option passed to UtilsMethods, flag 07
                // only Base64-encodes the body without a key, and any other flag uses AES with a
                // null option. Flags are matched here as two-digit strings only.
                if (requestForEncryption.Contains("&EncFlag=05"))
                {
                    strTmpeText = UtilsMethods.AESEncryptedText(strToBeEncrypted, encryptkey, "Base64Enode");
                }
                else if (requestForEncryption.Contains("&EncFlag=07"))
                {
                    if (requestForEncryption.Contains("OtherAmountRequest") || requestForEncryption.Contains("EmailOptionRequest") || requestForEncryption.Contains("SignatureRequest") || requestForEncryption.Contains("BELTETRATicketDisplayRequest"))
                    {
                        strTmpeText = UtilsMethods.EncodeWithBase64(strToBeEncrypted);
                    }
                    else
                    {
                        strTmpeText = UtilsMethods.EncodeWithBase64(strToBeEncrypted);
                    }
                }
                else
                {
                    strTmpeText = UtilsMethods.AESEncryptedText(strToBeEncrypted, encryptkey, null);
                }
                // String.Replace swaps the original TxnDetails text for the plain tag followed by
                // the encoded body, producing the outgoing message with every other field
                // unchanged.
                encryptedResult = requestForEncryption.Replace(txnDetails, strFirstPart + strTmpeText);
            }
            catch (Exception ex)
            {
                WriteErrorLog(1, "Error in DoEncryptRequest : " + ex.Message);
            }
            return encryptedResult;
        }

        /// <summary>
        /// Returns the encryption flag string stored for a terminal, or '0' when none is known or a
        /// lookup fails. The ID is first mapped to an IP through htConfig and then looked up in
        /// htEncryptionStatus, so GetConfiguredCCTIP and LoadHashFromDb must both have run for a
        /// non-zero answer.
        /// </summary>
        public string CanEncryptRequest(string beltetraID)
        {
            string encryptFlag = "0";

            try
            {
                string terminalIP = string.Empty;
                try
                {
                    // Hashtable returns null for a missing key, so ToString throws here and the
                    // catch turns an unknown ID into an empty IP.
                    terminalIP = htConfig[beltetraID].ToString();
                }
                catch
                {
                    terminalIP = string.Empty;
                }


                // The connected-terminal fallback applies only when no terminals are configured at
                // all. An ID that is missing from a non-empty htConfig keeps an empty IP, which
                // normally finds no flag and yields '0'.
                if (string.IsNullOrEmpty(terminalIP))
                {
                    if (htConfig.Count <= 0)
                    {
                        // Add terminal if online
                        if (htConnectivityCheck.Count > 0)
                        {
                            // Only the first key is used, and the loop breaks right after taking
                            // it. With one connected terminal that is simply its IP.
                            ArrayList keyList = new ArrayList(htConnectivityCheck.Keys);

                            foreach (string s in keyList)
                            {
                                terminalIP = s.ToString();
                                break;
                            }
                        }
                    }
                }


                WriteLog(1, "TerminalIP for encryption : " + terminalIP);

                // A stored null value makes ToString throw before encryptFlag is reassigned, so
                // the catch returns the initial '0'.
                if (htEncryptionStatus.Contains(terminalIP))
                {
                    encryptFlag = htEncryptionStatus[terminalIP].ToString();
                    if (string.IsNullOrEmpty(encryptFlag) || encryptFlag == "0")
                    {
                        return encryptFlag;
                    }
                    return encryptFlag;
                }
                else
                {
                    return encryptFlag;
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(1, "[canEncryptRequest] Exception : " + ex.Message);
                return encryptFlag;
            }
        }

        /// <summary>
        /// Frames a request as
        /// '&lt;&lt;STX&gt;&gt;[P]&amp;DateTime=…&amp;EncFlag=…&amp;TxnDetails=…&amp;ISOParam=…&amp;ThreadID=&lt;&lt;ETX&gt;&gt;'.
        /// The encrypt and decrypt methods find fields by the neighbouring markers, so this order
        /// must not change. A null iSOParam concatenates as an empty value.
        /// </summary>
        public string BuildBELTETRARequest(string txnDetails, string encFlag, string dateTime, int threadID, string iSOParam = null)
        {
            StringBuilder strRequest = new StringBuilder();

            try
            {
                strRequest.Append("<<STX>>");
                strRequest.Append("[P]&DateTime=" + dateTime);
                strRequest.Append("&EncFlag=" + encFlag);
                strRequest.Append("&TxnDetails=" + txnDetails);
                strRequest.Append("&ISOParam=" + iSOParam);
                // ThreadID is left empty here. AppendThreadIDinRequest later puts the thread
                // number directly after this marker, in front of '<<ETX>>'.
                strRequest.Append("&ThreadID=");
                strRequest.Append("<<ETX>>");
            }
            catch (Exception ex)
            {
                WriteErrorLog(threadID, "[BuildBELTETRARequest] Exception : " + ex.Message);
            }
            return strRequest.ToString();
        }

        /// <summary>
        /// Extracts the POS, app and terminal IDs, plus thread and merchant details, from a request
        /// in one of three layouts. Each layout is tried only when the previous one left the key
        /// fields empty: '&amp;name=value' pairs first, then XML-style tags, then a flattened JSON
        /// object. The null check on strRequest runs before the try, so a null request throws to
        /// the caller. Other parse failures are logged and whatever was filled so far is returned.
        /// </summary>
        public IdentityData GetIdentityData(string strRequest)
        {
            // Everything from '&AdditionalInfo=' onward is cut off first. Otherwise its own '&',
            // '=' or tag text would be read as identity fields by the passes below.
            if (strRequest.Contains("&AdditionalInfo="))
            {
                strRequest = strRequest.Substring(0, strRequest.IndexOf("&AdditionalInfo="));
            }
            IdentityData identityData = new IdentityData();
            try
            {
                #region Own collection implementation
                // A buffer holding nothing but a single NUL character is treated like an empty
                // request and skips the pair pass.
                if (!string.IsNullOrEmpty(strRequest) && strRequest != "\0")
                {
                    try
                    {
                        // Everything before the last '<' is split on '&'. For
                        // '<X>&POSID=01&APPID=02&CCTID=03&ThreadID=5</X>' the pieces are '<X>',
                        // 'POSID=01', 'APPID=02', 'CCTID=03' and 'ThreadID=5'. If there is no '<'
                        // at all, LastIndexOf gives -1, Substring throws, and the catch moves on
                        // to the other layouts.
                        string[] lstInfo = strRequest.Substring(0, strRequest.LastIndexOf('<')).Split('&');
                        foreach (string temp in lstInfo)
                        {
                            // A piece without '=' (such as the leading '<X>') yields a single
                            // element, so reading info[1] throws. The catch then logs a debug line
                            // and ends this pass, keeping any fields already set. A value that
                            // contains '=' keeps only the text before that '='.
                            string[] info = temp.Split('=');

                            if (info[0] == "POSID")
                            {
                                identityData.PosID = info[1];
                            }
                            else if (info[0] == "APPID")
                            {
                                identityData.AppID = info[1];
                            }
                            else if (info[0] == "CCTID")
                            {
                                identityData.BeltetraID = info[1];
                            }
                            else if (info[0] == "ThreadID")
                            {
                                identityData.ThreadID = info[1];
                                // If the frame ends in a raw 0x03 control character instead of a
                                // closing tag, that character would otherwise stay attached to the
                                // thread ID value.
                                if (identityData.ThreadID.Contains("\x03"))
                                {
                                    identityData.ThreadID = identityData.ThreadID.Replace("\x03", "");
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        Logger.Write_Debug_Log("Parsing JSON request for get identity data", 1, log);
                    }
                }
                #endregion

                // The tag pass runs only when the pair pass found none of POSID, APPID and CCTID.
                // It also reads MerchantIdentifier, StoreId, TerminalId and CorpID, which the pair
                // pass never sets, but it does not read ThreadID.
                if (string.IsNullOrEmpty(identityData.PosID) && string.IsNullOrEmpty(identityData.AppID) && string.IsNullOrEmpty(identityData.BeltetraID))
                {
                    identityData.PosID = strRequest.Between("<POSID>", "</POSID>");
                    identityData.AppID = strRequest.Between("<APPID>", "</APPID>");
                    identityData.BeltetraID = strRequest.Between("<CCTID>", "</CCTID>");
                    identityData.MerchantIdentifier = strRequest.Between("<MerchantIdentifier>", "</MerchantIdentifier>");
                    identityData.StoreId = strRequest.Between("<StoreId>", "</StoreId>");
                    identityData.TerminalId = strRequest.Between("<TerminalId>", "</TerminalId>");
                    identityData.CorpID = strRequest.Between("<CorpID>", "</CorpID>");
                }

                // The JSON pass runs only when all six key fields are still empty. Braces and
                // double quotes are removed, the text is split on ',', and each piece is split on
                // ':'. '{"Req":{"POSID":"01","APPID":"02"}}' becomes 'Req:POSID:01' and
                // 'APPID:02'. A three-part piece uses its second and third parts and a two-part
                // piece its first and second. Other part counts leave the name empty and match
                // nothing, and values containing ',' or ':' are cut.
                if (string.IsNullOrEmpty(identityData.PosID) && string.IsNullOrEmpty(identityData.AppID) && string.IsNullOrEmpty(identityData.BeltetraID) && string.IsNullOrEmpty(identityData.MerchantIdentifier) && string.IsNullOrEmpty(identityData.StoreId) && string.IsNullOrEmpty(identityData.TerminalId))
                {
                    string[] lstInfo = strRequest.Replace("{", string.Empty).Replace("}", string.Empty).Replace("\"", string.Empty).Split(',');
                    foreach (string temp in lstInfo)
                    {
                        string[] info = temp.Split(':');

                        string strParam = string.Empty;
                        string strVal = string.Empty;
                        if (info.Length > 0)
                        {
                            if (info.Length == 2)
                            {
                                strParam = info[0].Trim();
                                strVal = info[1].Trim();
                            }
                            else if (info.Length == 3)
                            {
                                strParam = info[1].Trim();
                                strVal = info[2].Trim();
                            }

                            if (strParam == "POSID")
                            {
                                identityData.PosID = strVal;
                            }
                            else if (strParam == "APPID")
                            {
                                identityData.AppID = strVal;
                            }
                            else if (strParam == "CCTID")
                            {
                                identityData.BeltetraID = strVal;
                            }
                            else if (strParam == "ThreadID")
                            {
                                identityData.ThreadID = strVal;
                                if (identityData.ThreadID.Contains("\x03"))
                                {
                                    identityData.ThreadID = identityData.ThreadID.Replace("\x03", "");
                                }
                            }
                            else if (strParam == "MerchantIdentifier")
                            {
                                identityData.MerchantIdentifier = strVal;
                            }
                            else if (strParam == "StoreId")
                            {
                                identityData.StoreId = strVal;
                            }
                            else if (strParam == "TerminalId")
                            {
                                identityData.TerminalId = strVal;
                            }
                            else if (strParam == "CorpID")
                            {
                                identityData.CorpID = strVal;
                            }

                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Write_Error_Log("Exception in GetIdentityData : " + ex.Message, 1, log);
            }

            return identityData;
        }

        /// <summary>
        /// Marks a source and destination pair as busy by creating an empty
        /// '&lt;source&gt;-&lt;destination&gt;.lock' file in the Locks folder, under ADSDK_DLL_PATH
        /// when that is set and otherwise under the application base directory. An existing file of
        /// the same name is truncated, which refreshes the last-write time that DeleteOldLockFiles
        /// uses to judge its age. The folder is not created here, so if it is missing the write
        /// fails and is only logged.
        /// </summary>
        public void CreateFileForLocking(string strSourceIP, string strDestinationIP)
        {
            try
            {
                string strFilePAth = string.Empty;
                if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH))
                {
                    strFilePAth = ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH + "\\Locks\\";
                }
                else
                {
                    strFilePAth = AppDomain.CurrentDomain.BaseDirectory + "\\Locks\\";
                }

                // DeleteOldLockFiles splits this name on '-', reading the first part as the POSID
                // and the second as the terminal IP. The order of the two arguments must match
                // that reading.
                strFilePAth = strFilePAth + strSourceIP + "-" + strDestinationIP + ".lock";
                StreamWriter Writer = new StreamWriter(strFilePAth);
                Writer.Close();
            }
            catch (Exception ex)
            {
                WriteErrorLog(1, "Exception in CreateFileForLocking : " + ex.Message);
            }
        }

        /// <summary>
        /// Reverses DoEncryptRequest on a framed response. It strips the '&lt;&lt;STX&gt;&gt;' and
        /// '&lt;&lt;ETX&gt;&gt;' markers, rebuilds the key from the response's DateTime, decodes
        /// the TxnDetails body after its first '&gt;', and adds the markers back. Flags are
        /// accepted with or without a leading zero (02 or 2, 05 or 5, 07 or 7). Any other flag
        /// returns the response unchanged, and any failure returns an empty string.
        /// </summary>
        public string DecryptBELTETRAResponse(string response)
        {
            string decryptedResult = string.Empty;
            string decryptkey = string.Empty;
            string strTmpText = string.Empty;

            try
            {
                // Flag 02 has no decoding branch of its own and falls through to AES with a null
                // option below, the same branch DoEncryptRequest uses for its default case.
                if (response.Contains("&EncFlag=02") || response.Contains("&EncFlag=2") || response.Contains("&EncFlag=05") || response.Contains("&EncFlag=5") || response.Contains("&EncFlag=07") || response.Contains("&EncFlag=7"))
                {
                    // String.Replace removes every occurrence of the markers before the fields are
                    // extracted. The result then gets exactly one leading and one trailing marker,
                    // even if the input lacked them.
                    response = response.Replace("<<STX>>", string.Empty);
                    response = response.Replace("<<ETX>>", string.Empty);
                    string strDate = response.Between("&DateTime=", "&EncFlag=");
                    string txnDetails = response.Between("&TxnDetails=", "&ISOParam=");
                    decryptkey = ServiceManager.UtilityManager.GlobalVar.CONSTENCRYPTKEY + strDate;
                    string strFirstPart = txnDetails.Substring(0, txnDetails.IndexOf('>') + 1);
                    // This uses the same split as DoEncryptRequest: the text up to the first '>'
                    // is kept as the plain tag, and only the rest is decoded.
                    string strToBeDecrypt = txnDetails.Substring(txnDetails.IndexOf('>') + 1);

                    if (response.Contains("&EncFlag=05") || response.Contains("&EncFlag=5"))
                    {
                        strTmpText = UtilsMethods.AESDecryptedText(strToBeDecrypt, decryptkey, "Base64Enode");
                    }
                    else if (response.Contains("&EncFlag=07") || response.Contains("&EncFlag=7"))
                    {
                        strTmpText = UtilsMethods.DecodeWithBase64(strToBeDecrypt);
                    }
                    else
                    {
                        strTmpText = UtilsMethods.AESDecryptedText(strToBeDecrypt, decryptkey, null);
                    }

                    decryptedResult = response.Replace(txnDetails, strFirstPart + strTmpText);
                    decryptedResult = "<<STX>>" + decryptedResult + "<<ETX>>";
                }
                else
                {
                    // A response with no recognised flag is returned exactly as received, framing
                    // included.
                    WriteLog(1, "plain response");
                    decryptedResult = response;
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog(1, "Unable to decrypt : " + ex.Message);
            }

            return decryptedResult;
        }

        /// <summary>
        /// Removes the '&amp;ThreadID=…' field from a message while keeping its closing tag and any
        /// '&amp;AdditionalInfo=' tail. For example,
        /// '&lt;X&gt;&amp;POSID=01&amp;ThreadID=5&lt;/X&gt;&amp;AdditionalInfo=a' becomes
        /// '&lt;X&gt;&amp;POSID=01&lt;/X&gt;&amp;AdditionalInfo=a'. This assumes ThreadID is the
        /// last '&amp;' field before the final closing tag.
        /// </summary>
        public string RemoveThreadIDFromResponse(string strResponse)
        {
            WriteLog(1, "RemoveThreadIDFromResponse : " + strResponse);
            string strAdditional = string.Empty;
            if (strResponse.Contains("&AdditionalInfo="))
            {
                // The tail is detached first so that any '&' inside it cannot be taken as the last
                // '&' in the cut below. It is added back unchanged at the end.
                strAdditional = strResponse.Substring(strResponse.IndexOf("&AdditionalInfo="));
                strResponse = strResponse.Substring(0, strResponse.IndexOf("&AdditionalInfo="));
            }

            string requestWithoutThread = string.Empty;
            try
            {
                string strRequest = strResponse;
                // Any occurrence of the text 'ThreadID' triggers the cut. If the message has no
                // '</', LastIndexOf returns -1, Substring throws, and the catch leaves only the
                // detached tail as the result.
                if (strResponse.Contains("ThreadID"))
                {
                    strRequest = strResponse.Substring(0, strResponse.LastIndexOf('&')) + strResponse.Substring(strResponse.LastIndexOf("</"));
                }
                requestWithoutThread = strRequest.Insert(strResponse.IndexOf('>') + 1, requestWithoutThread);
            }
            catch (Exception ex)
            {
                WriteErrorLog(1, "Exception in RemoveThreadIDFromResponse : " + ex.Message);
            }

            return requestWithoutThread + strAdditional;

        }

        /// <summary>
        /// Fills the empty ThreadID slot left by BuildBELTETRARequest: with ThreadID 7,
        /// '…&amp;ThreadID=&lt;&lt;ETX&gt;&gt;' becomes '…&amp;ThreadID=7&lt;&lt;ETX&gt;&gt;'.
        /// Every '&amp;ThreadID=' occurrence receives the number, and a slot that already holds '5'
        /// would become '75'. A null request throws inside the try and yields an empty string.
        /// </summary>
        public string AppendThreadIDinRequest(string strRequest, int ThreadID)
        {
            string requestAppendedThreadID = string.Empty;
            try
            {
                requestAppendedThreadID = strRequest.Replace("&ThreadID=", "&ThreadID=" + ThreadID);
            }
            catch (Exception ex)
            {
                WriteErrorLog(1, "Exception in AppendThreadIDNoinRequest : " + ex.Message);
            }
            return requestAppendedThreadID;
        }

        /// <summary>
        /// Returns true when the request contains one of the listed opening tags, compared
        /// case-sensitively, and false otherwise. A null request throws inside the try and also
        /// yields false.
        /// </summary>
        public bool GetOperationFlag(string strRequest)
        {
            bool operationFlag;

            try
            {
                // Each pattern includes its '<' and '>', so '<TransRequest>' does not match inside
                // '<CancelTransRequest>' or '<CancelLastTransRequest>', and those are listed
                // separately. Unlike GetExpectedResponse, no upper-casing is applied, so a tag in
                // different case does not match.
                if (strRequest.Contains("<GetCardBINRequest>") || strRequest.Contains("<CloseTransactionRequest>") || strRequest.Contains("<BELTETRATicketDisplayRequest>") || strRequest.Contains("<TransRequest>") || strRequest.Contains("<PLCCApplicationRequest>") || strRequest.Contains("<CancelLastTransRequest>") || strRequest.Contains("<GetAccountLookupRequest>") || strRequest.Contains("<GetUserInputRequest>") || strRequest.Contains("<GetSignatureStatusRequest>") || strRequest.Contains("<FloorLimitOverrideRequest>") || strRequest.Contains("<CancelTransRequest>") || strRequest.Contains("<ByPassScreenRequest>") || strRequest.Contains("<ShowScreenRequest>") || strRequest.Contains("<CalibrateBELTETRARequest>") || strRequest.Contains("<RestartBELTETRARequest>") || strRequest.Contains("<GetStatusRequest>") || strRequest.Contains("<EmailOptionRequest>") || strRequest.Contains("<SetLimitRequest>") || strRequest.Contains("<LaneRequest>") || strRequest.Contains("<SetConfigParamRequest>") || strRequest.Contains("<GetConfigParamRequest>"))
                {
                    operationFlag = true;
                }
                else
                {
                    operationFlag = false;
                }


            }
            catch (Exception exP)
            {
                WriteErrorLog(1, "Exception in GetOperationFlag : " + exP.Message);
                operationFlag = false;
                WriteErrorLog(1, "Setting flag to false");

            }
            return operationFlag;
        }

        /// <summary>
        /// Returns true only for responses containing one of three opening tags, and false for
        /// anything else, including a null response through the catch.
        /// </summary>
        public bool GetOperationFlagToDeleteFile(string strResponse)
        {
            bool operationFlag;

            try
            {
                // Upper-casing the response makes this match case-insensitive. Each pattern still
                // includes its angle brackets, so a longer tag ending in the same words does not
                // match.
                if (strResponse.ToUpper().Contains("<GETCARDBINRESPONSE>") || strResponse.ToUpper().Contains("<CCTTICKETDISPLAYRESPONSE>") || strResponse.ToUpper().Contains("<TRANSRESPONSE>"))
                {
                    operationFlag = true;
                }
                else
                {
                    operationFlag = false;
                }


            }
            catch (Exception exP)
            {
                WriteErrorLog(1, "Exception in GetOperationFlagToDeleteFile : " + exP.Message);
                operationFlag = false;
                WriteErrorLog(1, "Setting flag to false");

            }
            return operationFlag;
        }

        /// <summary>
        /// Removes every '*.lock' file in the Locks folder regardless of age, choosing the folder
        /// the same way CreateFileForLocking does. Unlike DeleteOldLockFiles, it sends no close
        /// request first. A missing folder makes Directory.GetFiles throw, which is logged, and
        /// nothing is deleted.
        /// </summary>
        public void DeleteAllLockFiles()
        {
            WriteLog(1, "In DeleteAllLockFiles function");

            try
            {
                string LockFilePath = string.Empty;
                if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH))
                {
                    LockFilePath = ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH + "\\Locks\\";
                }
                else
                {
                    LockFilePath = AppDomain.CurrentDomain.BaseDirectory + "\\Locks\\";
                }

                // Check whether file exists and get the files to be deleted
                string[] filePaths = Directory.GetFiles(LockFilePath, "*.lock");

                foreach (string filePath in filePaths)
                {
                    FileInfo info = new FileInfo(filePath);
                    // The existence check skips files that disappeared after the listing. A
                    // failure deleting one file still ends the whole loop through the outer catch,
                    // leaving the later files in place.
                    if (info.Exists)
                    {
                        info.Delete();
                        log.Info("Lock File Deleted : " + filePath);
                    }
                }
            }
            catch (Exception exP)
            {
                WriteErrorLog(1, "Exception in  DeleteAllLockFiles : " + exP.Message);
            }
        }

        /// <summary>
        /// Assigns GlobalVar.htConfig to htTermCount and starts a System.Timers.Timer that calls
        /// DeleteOldLockFiles every 59 seconds on a thread-pool thread. Each call adds another
        /// independent timer, and each timer runs the same pass over the same folder.
        /// </summary>
        public void StartOldLockCheckTimer()
        {
            try
            {
                WriteLog(1, "In StartOldLockCheckTimer function");
                htTermCount = GlobalVar.htConfig;
                System.Timers.Timer aTimer = new System.Timers.Timer();
                aTimer.Elapsed += new System.Timers.ElapsedEventHandler(DeleteOldLockFiles);
                // Sets the interval to 59 secs
                aTimer.Interval = 59000;
                aTimer.Enabled = true;
                aTimer.Start();
                WriteLog(1, "Timer started successfully for StartOldLockCheck");
            }
            catch (Exception ex)
            {
                WriteErrorLog(1, "Exception in StartTimelyProcessTimer : " + ex.Message);
            }
        }

        public void DeleteOldLockFiles(Object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                string LockFilePath = string.Empty;
                if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH))
                {
                    LockFilePath = ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH + "\\Locks\\";
                }
                else
                {
                    LockFilePath = AppDomain.CurrentDomain.BaseDirectory + "\\Locks\\";
                }

                // Check whether file exists and get the files to be deleted
                string[] filePaths = Directory.GetFiles(LockFilePath, "*.lock");

                // The current time is taken once, so every file in this pass is aged against the
                // same instant. With inLockDuration 4, a file last written 4.5 minutes ago gives
                // diffMinutes 4.5 > 4 and is processed. At exactly 4.0 it waits for the next tick.
                DateTime nowTime = DateTime.Now;

                foreach (string filePath in filePaths)
                {
                    // Age is measured from the last-write time. CreateFileForLocking refreshes
                    // that time whenever it rewrites the same pair's file.
                    DateTime lockCreatedDate = File.GetLastWriteTime(filePath);
                    double diffMinutes = nowTime.Subtract(lockCreatedDate).TotalMinutes;
                    if (diffMinutes > inLockDuration)
                    {
                        WriteLog(1, "File found created before " + inLockDuration.ToString() + " mins.");
                        WriteLog(1, "File : " + filePath);
                        WriteLog(1, "Time created : " + lockCreatedDate.ToString());

                        #region Close Tran to POS server

                        // With zero or one configured terminal, no close request is sent and the
                        // stale file is simply deleted further down.
                        if (htTermCount != null && htTermCount.Count > 1)
                        {
                            // Each attempt rechecks the file and stops once another path has
                            // removed it. Nothing inside the loop deletes the file, so otherwise
                            // the close request is sent on all three attempts.
                            for (int index = 1; index <= 3; index++)
                            {
                                FileInfo infoExist = new FileInfo(filePath);
                                WriteLog(1, "Lock Release Retry Count : " + index);
                                if (infoExist.Exists)
                                {
                                    WriteLog(1, "Lock File Exists : " + infoExist.Name);
                                    // Get POSID and BELTETRA IP from File Name

                                    string str = Path.GetFileNameWithoutExtension(infoExist.Name);
                                    // A file named 'A-B.lock' gives POSID A and terminal IP B, and
                                    // any further '-' parts are ignored. A name without '-' is
                                    // logged as invalid on each of the three attempts.
                                    string[] terminalInfo = str.Split('-');
                                    if (terminalInfo != null && terminalInfo.Length >= 2)
                                    {
                                        string POSID = terminalInfo[0];
                                        string CCTIP = terminalInfo[1];

                                        // CloseTransRequestBuilder maps the IP back to a terminal
                                        // ID and falls back to '06' when no ID matches.
                                        string strCloseTransSend = CloseTransRequestBuilder(POSID, CCTIP);

                                        WriteLog(1, "Initiating CloseTransactionRequest before Releasing lock");
                                        WriteLog(1, "Request to send before Lock Release : " + strCloseTransSend.PrintXML());

                                        #region Send Close Tran to BELTETRA in sync mode
                                        Socket sks = null;

                                        try
                                        {
                                            sks = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                                            // The close request goes to the local address on
                                            // PORT_NO, not directly to the terminal IP taken from
                                            // the file name.
                                            string ip = "127.0.0.1";

                                            // PORT_NO is converted to a 16-bit signed integer, so
                                            // a port above 32767 throws OverflowException. That is
                                            // not a SocketException, so it reaches the outer catch
                                            // and ends the whole pass.
                                            int port = Convert.ToInt16(ServiceManager.UtilityManager.AESDK_CONFIG.PORT_NO.ToString(), 10);
                                            IPAddress ipAdd = IPAddress.Parse(ip);
                                            IPEndPoint remoteEP = new IPEndPoint(ipAdd, port);

                                            // A failed connect is only logged. Send and Receive
                                            // then run on the unconnected socket, fail in turn,
                                            // and are logged by their own handlers.
                                            sks.Connect(remoteEP);
                                        }
                                        catch (SocketException exP)
                                        {
                                            WriteErrorLog(1, "DeleteOldLockFiles - Error in connecting to socket: " + exP.Message);
                                        }

                                        try
                                        {
                                            string strRequest = strCloseTransSend;
                                            byte[] data = Encoding.UTF8.GetBytes(strRequest.ToString());
                                            sks.Send(data);
                                            // The 300 000 ms (five-minute) receive timeout is set
                                            // before Receive, the only call it affects. The 400 ms
                                            // pause gives the peer time to answer before the read.
                                            sks.ReceiveTimeout = 300000;
                                            System.Threading.Thread.Sleep(400);
                                        }
                                        catch (SocketException exP)
                                        {
                                            WriteErrorLog(1, "DeleteOldLockFiles - Error in sending request: " + exP.Message);
                                        }

                                        string strResponse = string.Empty;
                                        try
                                        {
                                            // Only what arrives in this single Receive call is
                                            // decoded, up to 50 000 bytes. The decoded text is
                                            // used for logging only.
                                            Byte[] bytes = new Byte[50000];
                                            int bytesRec = sks.Receive(bytes);
                                            Decoder utf8Decoder = Encoding.UTF8.GetDecoder();
                                            char[] charsInBuffer = new Char[bytesRec];
                                            int charCount = utf8Decoder.GetChars(bytes, 0, bytesRec, charsInBuffer, 0);
                                            strResponse = new string(charsInBuffer);
                                            WriteLog(1, "DeleteOldLockFiles - Received response from BELTETRA");
                                        }
                                        catch (SocketException exP)
                                        {
                                            WriteErrorLog(1, "DeleteOldLockFiles - Error in receiving  response: " + exP.Message);
                                        }
                                        #endregion
                                        WriteLog(1, "Close Transaction Response Received : " + strResponse.PrintXML());
                                    }
                                    else
                                    {
                                        WriteLog(1, "Invalid Lock Details found");
                                    }
                                }
                                else
                                {
                                    WriteLog(1, "Lock File Does NOT Exists : " + infoExist.Name);
                                    break;
                                }
                            }
                        }
                        #endregion

                        // The stale file is deleted after the close attempts whether they
                        // succeeded or not. A terminal that never answers therefore does not keep
                        // its lock past this pass.
                        FileInfo info = new FileInfo(filePath);
                        if (info.Exists)
                        {
                            info.Delete();
                            WriteLog(1, "Lock Deleted from DeleteOldLockFiles : " + info.Name);
                        }
                    }
                }
            }
            catch (Exception exP)
            {
                WriteErrorLog(1, "Exception in  DeleteOldLockFiles : " + exP.Message);
            }
        }

        /// <summary>
        /// Builds and serializes the CloseTransactionRequest used to release a stale lock. The
        /// terminal ID comes from a reverse lookup of strCCTIP among the values of
        /// GlobalVar.htConfig, which maps IDs to IPs. If nothing matches or the table is empty the
        /// ID is '06', and an empty POSID becomes '01'. Any failure returns an empty string.
        /// </summary>
        public string CloseTransRequestBuilder(string strPOSID, string strCCTIP)
        {
            string strCloseTranRequest = string.Empty;
            try
            {
                WriteLog(1, "Preparing CloseTransRequest for POSID : " + strPOSID + " and BELTETRA IP : " + strCCTIP);

                // This local htConfig hides the class's static htConfig of the same name, so only
                // GlobalVar.htConfig is consulted in this method.
                Hashtable htConfig = new Hashtable();
                htConfig = GlobalVar.htConfig;

                string strCCTID = string.Empty;

                if (htConfig != null && htConfig.Count > 0)
                {
                    foreach (DictionaryEntry deTemp in htConfig)
                    {
                        // The first matching value wins. If two IDs share one IP, which ID is
                        // returned depends on Hashtable enumeration order.
                        if (deTemp.Value.ToString() == strCCTIP)
                        {
                            strCCTID = deTemp.Key.ToString();
                            WriteLog(1, "Found CCTID : " + strCCTID + " for CCTIP : " + strCCTIP);
                            break;
                        }
                    }

                    if (string.IsNullOrEmpty(strCCTID))
                    {
                        // log -- if CCTID is empty, change it to 06 or as configured on your system
                        WriteLog(1, "CCTID is Empty. Setting CCTID : 06");
                        strCCTID = "06";
                    }
                }
                else
                {
                    strCCTID = "06";
                }


                if (string.IsNullOrEmpty(strPOSID))
                {
                    WriteLog(1, "Received Empty POSID. Setting POSID : 01");
                    strPOSID = "01";
                }

                // Build Close Trans Request
                APITransDetails.CloseTransactionRequest obj = new APITransDetails.CloseTransactionRequest();
                obj.POSID = strPOSID;
                obj.CloseReasonCode = "Releasing BELTETRA Lock file";
                obj.CCTID = strCCTID;

                // DeleteOldLockFiles sends this serialized text as-is, encoded as UTF-8, without
                // adding any '<<STX>>' framing.
                strCloseTranRequest = GlobalVar.Serialize<APITransDetails.CloseTransactionRequest>(obj);
            }
            catch (Exception exP)
            {
                WriteErrorLog(1, "Exception in  CloseTransRequestBuilder : " + exP.Message);
                strCloseTranRequest = string.Empty;
            }

            return strCloseTranRequest;
        }

        /// <summary>
        /// Starts a 59-second System.Timers.Timer that drives CheckAutoRestart. A tick shorter than
        /// a minute means every clock minute gets at least one tick, which the exact
        /// hour-and-minute comparisons in CheckAutoRestart depend on. Occasionally one minute gets
        /// two ticks.
        /// </summary>
        public void StartAutoRestartCheckTimer()
        {
            try
            {
                System.Timers.Timer aTimer = new System.Timers.Timer();
                aTimer.Elapsed += new System.Timers.ElapsedEventHandler(CheckAutoRestart);
                // Sets the interval to 59 secs
                aTimer.Interval = 59000;
                aTimer.Enabled = true;
                aTimer.Start();
            }
            catch (Exception ex)
            {
                WriteErrorLog(1, "Exception in StartAutoRestartCheckTimer : " + ex.Message);
            }
        }

        /// <summary>
        /// Runs on every tick and handles two time-of-day jobs: the daily log upload at
        /// LOG_UPLOAD_TIME shifted by the store ID, and the daily restart at the AUTO_RES_TIME hour
        /// and the inKeyExchangeMins minute. Early returns in the upload path (not registered,
        /// upload off, lock found in one-to-one mode) also skip the restart check for that tick.
        /// Any exception is logged and the next tick tries again.
        /// </summary>
        public void CheckAutoRestart(Object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {               
                string strDateTime = DateTime.Now.ToString();
                int hour = DateTime.Now.Hour;
                int minute = DateTime.Now.Minute;

                int restartHour;
                int restartMins;

                #region LOG UPLOAD
                if (Convert.ToBoolean(ServiceManager.UtilityManager.AESDK_CONFIG.UPLOAD_LOG))
                {
                    // On a dual back office, only the side whose MASTERORSLAVE is 1 uploads. A
                    // single back office always qualifies.
                    if (!Convert.ToBoolean(ServiceManager.UtilityManager.AESDK_CONFIG.ISDUALBACKOFFICE) || (Convert.ToBoolean(ServiceManager.UtilityManager.AESDK_CONFIG.ISDUALBACKOFFICE) && ServiceManager.UtilityManager.AESDK_CONFIG.MASTERORSLAVE == 1))
                        {
                        int logHour;
                        int logMin;
                        try
                        {
                            // Example: LOG_UPLOAD_TIME '01:30' with STORE_ID ending in '45' gives
                            // hour 1 and minute (45 + 30) % 60 = 15, so the upload runs at 01:15.
                            // The hour is not advanced when the minutes wrap.
                            string[] logTime = ServiceManager.UtilityManager.AESDK_CONFIG.LOG_UPLOAD_TIME.Split(':');
                            logHour = Convert.ToInt32(logTime[0]);
                            logMin = Convert.ToInt32(logTime[1]);
                            string str = ServiceManager.UtilityManager.AESDK_CONFIG.STORE_ID.Substring(ServiceManager.UtilityManager.AESDK_CONFIG.STORE_ID.Length - 2);
                            logMin = int.Parse(str) + logMin;
                            logMin %= 60;

                            if (logHour > 24 || logMin > 60)
                            {
                                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Invalid log upload time set in AESDK config, setting default time for log upload");
                                ServiceManager.UtilityManager.AESDK_CONFIG.AddUpdateAppSettings("LOGUPLOADTIME", "01:00");
                                logHour = Convert.ToInt32(logTime[0]);
                                logMin = Convert.ToInt32(logTime[1]);
                            }
                        }
                        catch (Exception) 
                        {
                            // A malformed time or store ID lands here. '01:00' is passed to
                            // AddUpdateAppSettings as LOGUPLOADTIME and 1:00 is used for this
                            // tick, without the store-ID offset the normal path adds.
                            log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Invalid log upload time set in AESDK config, setting default time for log upload");
                            ServiceManager.UtilityManager.AESDK_CONFIG.AddUpdateAppSettings("LOGUPLOADTIME", "01:00");
                            logHour = 1;
                            logMin = 0;
                        }

                        // This is an exact match on hour and minute, so the upload starts only on
                        // ticks that fall inside that one minute.
                        if (hour == logHour && minute == logMin)
                        {
                            // Start : Log Upload the same way as Restart
                            log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Initiating daily ADSDK log Upload / Upgrade.");
                            WriteLog(1, "Log Upload / Upgrade, Time : " + strDateTime);

                            // There are three upload modes. POS_MODE 1 with SENDREGREQUESTVIACCT
                            // fetches upload details through the terminal and uploads with them.
                            // POS_MODE 1 without it runs BuildManager.exe with just 'LOG'. Any
                            // other mode runs BuildManager.exe with no arguments.
                            if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 1 && ServiceManager.UtilityManager.AESDK_CONFIG.SENDREGREQUESTVIACCT)
                            {
                                // Returning here ends the whole tick, so the restart check below
                                // is skipped for this minute as well.
                                if (!ServiceManager.UtilityManager.AESDK_CONFIG.IS_REGISTERED)
                                {
                                    WriteLog(1, "AESDK not registered - LOG UPLOAD PROCESS SKIPPED");
                                    return;
                                }

                                if (!Convert.ToBoolean(ServiceManager.UtilityManager.AESDK_CONFIG.UPLOAD_LOG))
                                {
                                    WriteLog(1, "AESDK Log functionality is Off");
                                    return;
                                }

                                // Get CCTID
                                Hashtable htTemp = new Hashtable();
                                htTemp = GlobalVar.htConfig;
                                string strTemp = string.Empty;
                                GetSCPDetailsResponse responseGetScpDetails = new GetSCPDetailsResponse();

                                // Many-to-many case: each configured terminal ID is tried in turn
                                // through the local BELTETRA_PORT until one answers with
                                // ResponseCode '00000'. Terminals whose IP appears in the name of
                                // any file in the Locks folder are skipped.
                                if (htTemp != null && htTemp.Count > 0)
                                {
                                    WriteLog(1, "Many to Many Case found while Getting SCP Details");
                                    foreach (DictionaryEntry deTemp in htTemp)
                                    {                                       
                                        // The lock folder is chosen the same way as in
                                        // CreateFileForLocking. The lock test is a substring match
                                        // on the full file path, so an IP that is a prefix of
                                        // another terminal's IP also matches that terminal's lock
                                        // files.
                                        string LockFilePath = string.Empty;
                                        if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH))
                                        {
                                            LockFilePath = ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH;
                                        }
                                        else
                                        {
                                            LockFilePath = AppDomain.CurrentDomain.BaseDirectory;
                                        }
                                        LockFilePath += "\\Locks\\";

                                        if (Directory.Exists(LockFilePath))
                                        {
                                            string[] filePathsExist = Directory.GetFiles(LockFilePath);
                                            if (filePathsExist != null && filePathsExist.Length > 0)
                                            {
                                                bool isLockExist = false;
                                                foreach (string filePath in filePathsExist)
                                                {
                                                    if (filePath.Contains(deTemp.Value.ToString()))
                                                    {
                                                        WriteLog(1, "Found Lock Exist while getting SCP details for BELTETRA IP : " + deTemp.Value.ToString() + " and BELTETRA ID : " + deTemp.Key.ToString());
                                                        WriteLog(1, "Can Not proceed  Log Upload with CCTID : " + deTemp.Key.ToString());
                                                        isLockExist = true;
                                                        break;
                                                    }
                                                }

                                                if (isLockExist) continue;
                                            }
                                        }

                                        WriteLog(1, "Call DoGetScpDetails");
                                        // DoGetScpDetails returns the reply with its control
                                        // characters stripped, or an empty string on failure.
                                        // Deserializing an empty or non-XML reply throws, and the
                                        // outer catch ends the tick, so the remaining terminals
                                        // are not tried.
                                        strTemp = DoGetScpDetails("127.0.0.1", ServiceManager.UtilityManager.AESDK_CONFIG.BELTETRA_PORT, deTemp.Key.ToString());

                                        responseGetScpDetails = new GetSCPDetailsResponse();
                                        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(GetSCPDetailsResponse));
                                        object result = serializer.Deserialize(new StringReader(strTemp));
                                        responseGetScpDetails = (GetSCPDetailsResponse)result;
                                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Response Code with CCTID " + deTemp.Key.ToString() + " : " + responseGetScpDetails.ResponseCode);
                                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Response Text: with CCTID " + deTemp.Key.ToString() + " : " + responseGetScpDetails.ResponseText);

                                        // '00000' ends the search. If no terminal returns it,
                                        // responseGetScpDetails holds the last reply, or the empty
                                        // object when every terminal was skipped, and the success
                                        // check below fails.
                                        if (responseGetScpDetails.ResponseCode == "00000")
                                        {
                                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Received SCP Details Successfully for CCTID : " + deTemp.Key.ToString());
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // One-to-one case: with no configured terminals, the first IP
                                    // in htConnectivityCheck stands for the single terminal, and
                                    // the request below is sent with an empty CCTID.
                                    WriteLog(1, "One to One Case found while Getting SCP Details");
                                    string strTempCCTIP = string.Empty;
                                    if (htConnectivityCheck != null && htConnectivityCheck.Count > 0)
                                    {
                                        ICollection beltetraCheckKeys = htConnectivityCheck.Keys;
                                        foreach (var checkKey in beltetraCheckKeys)
                                        {
                                            strTempCCTIP = checkKey.ToString();
                                            break;
                                        }
                                    }

                                    string LockFilePath = string.Empty;
                                    if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH))
                                    {
                                        LockFilePath = ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH;
                                    }
                                    else
                                    {
                                        LockFilePath = AppDomain.CurrentDomain.BaseDirectory;
                                    }
                                    LockFilePath += "\\Locks\\";
                                    if (Directory.Exists(LockFilePath))
                                    {
                                        string[] filePathsExist = Directory.GetFiles(LockFilePath);
                                        if (filePathsExist != null && filePathsExist.Length > 0)
                                        {
                                            bool isLockExist = false;
                                            foreach (string filePath in filePathsExist)
                                            {
                                                // If no terminal has been seen, strTempCCTIP stays
                                                // empty. String.Contains with an empty string is
                                                // always true, so any file in the Locks folder then
                                                // blocks the upload.
                                                if (filePath.Contains(strTempCCTIP))
                                                {
                                                    WriteLog(1, "Found Lock Exist while getting SCP details for BELTETRA IP : " + strTempCCTIP);
                                                    WriteLog(1, "Can Not proceed  Log Upload with CCTIP : " + strTempCCTIP);
                                                    isLockExist = true;
                                                    break;
                                                }
                                            }

                                            // Returning here ends the tick, so the restart check
                                            // is skipped as well.
                                            if (isLockExist) return;
                                        }
                                    }

                                    // BELTETRA IP not configured. Getting from previous transaction hash table
                                    strTemp = DoGetScpDetails("127.0.0.1", ServiceManager.UtilityManager.AESDK_CONFIG.BELTETRA_PORT, "");

                                    responseGetScpDetails = new GetSCPDetailsResponse();
                                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(GetSCPDetailsResponse));
                                    object result = serializer.Deserialize(new StringReader(strTemp));
                                    responseGetScpDetails = (GetSCPDetailsResponse)result;
                                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Response Code: " + responseGetScpDetails.ResponseCode);
                                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Response Text: " + responseGetScpDetails.ResponseText);
                                }

                                string strServerIP= string.Empty;
                                string strUserName = string.Empty;
                                string strPassword = string.Empty;
                                string strUploadPath = string.Empty;

                                // The four details are encrypted with GlobalVar.EncryptData only
                                // for the BuildManager.exe command line. The in-process
                                // ClUploadLog path receives the values exactly as the terminal
                                // returned them.
                                if (responseGetScpDetails.ResponseCode == "00000")
                                {
                                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Received SCP details from host. ");

                                    if (string.IsNullOrEmpty(responseGetScpDetails.ServerIP))
                                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "ServerIP is null");
                                    else
                                        strServerIP = GlobalVar.EncryptData(responseGetScpDetails.ServerIP);

                                    if (string.IsNullOrEmpty(responseGetScpDetails.UserName))
                                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "UserName is null");
                                    else
                                        strUserName = GlobalVar.EncryptData(responseGetScpDetails.UserName);

                                    if (string.IsNullOrEmpty(responseGetScpDetails.Password))
                                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Password is null");
                                    else
                                        strPassword = GlobalVar.EncryptData(responseGetScpDetails.Password);

                                    if (string.IsNullOrEmpty(responseGetScpDetails.UploadPath))
                                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "UploadPath is null");
                                    else
                                        strUploadPath = GlobalVar.EncryptData(responseGetScpDetails.UploadPath);

                                    // All four values are required. If any is missing, nothing is
                                    // uploaded and only a log line is written.
                                    if (!string.IsNullOrEmpty(strServerIP) && !string.IsNullOrEmpty(strUserName) && !string.IsNullOrEmpty(strPassword) && !string.IsNullOrEmpty(strUploadPath))
                                    {
                                        // With ADSDK_DLL_PATH set, the upload runs in-process
                                        // through ClUploadLog. Otherwise BuildManager.exe is
                                        // started, and because ADSDK_DLL_PATH is empty in that
                                        // branch, the executable path always resolves to the base
                                        // directory.
                                        if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH))
                                        {
                                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Call HelperAssembly for uploading logs");
                                            ClTransactionMgrHelper TxnHelper = new ClTransactionMgrHelper();
                                            ClUploadLog clUploadLog = new ClUploadLog();
                                            JSONPARAMS objJsonParams = new JSONPARAMS();
                                            objJsonParams.HOST_IP = responseGetScpDetails.ServerIP;
                                            objJsonParams.HOST_USERNAME = responseGetScpDetails.UserName;
                                            objJsonParams.HOST_PASSWORD = responseGetScpDetails.Password;
                                            objJsonParams.HOST_PATH = responseGetScpDetails.UploadPath;
                                            clUploadLog.UploadLog(objJsonParams);
                                        }
                                        else
                                        {
                                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Run BuildManager.exe via BELTETRA");
                                            string manager = string.Empty;
                                            if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH))
                                            {
                                                manager = ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH;
                                            }
                                            else
                                            {
                                                manager = AppDomain.CurrentDomain.BaseDirectory;
                                            }
                                            ProcessStartInfo processLogUploadManager = new System.Diagnostics.ProcessStartInfo(manager + "\\BuildManager.exe");
                                            // The arguments are 'LOG' followed by the four
                                            // encrypted values separated by spaces. Process.Start
                                            // returns without waiting for the upload to finish.
                                            processLogUploadManager.Arguments = "LOG  " + strServerIP + "  " + strUserName + " " + strPassword + " " + strUploadPath;
                                            Process.Start(processLogUploadManager);
                                        }
                                    }
                                    else
                                    {
                                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "#SCP Details not received: Log Upload Failed");
                                    }
                                    // This pause holds the timer thread for 5 s after the attempt,
                                    // which delays the restart check later in the same tick.
                                    System.Threading.Thread.Sleep(5000);
                                }
                            }
                            else if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 1 && !ServiceManager.UtilityManager.AESDK_CONFIG.SENDREGREQUESTVIACCT)
                            {
                                //call buildmanager via ADSDK
                                log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintCurrentThread) + "Run BuildManager.exe with Log parameter via ADSDK");
                                string manager = string.Empty;
                                if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH))
                                {
                                    manager = ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH;
                                }
                                else
                                {
                                    manager = AppDomain.CurrentDomain.BaseDirectory;
                                }
                                ProcessStartInfo processLogUploadManager = new System.Diagnostics.ProcessStartInfo(manager + "\\BuildManager.exe");
                                // Only the 'LOG' argument is passed here, with no upload details.
                                processLogUploadManager.Arguments = "LOG";
                                Process.Start(processLogUploadManager);
                            }
                            else
                            {
                                log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintCurrentThread) + "Run BuildManager.exe for all");
                                string manager = string.Empty;
                                if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH))
                                {
                                    manager = ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH;
                                }
                                else
                                {
                                    manager = AppDomain.CurrentDomain.BaseDirectory;
                                }
                                ProcessStartInfo processLogUploadManager = new System.Diagnostics.ProcessStartInfo(manager + "\\BuildManager.exe");
                                Process.Start(processLogUploadManager);
                            }

                        }
                    }
                }

                #endregion


                // This default applies only when AUTO_RES_TIME is null. Only the hour part of the
                // restart time is used; the minute always comes from inKeyExchangeMins.
                string strAutoRestartTime = "07:00";

                if (ServiceManager.UtilityManager.AESDK_CONFIG.AUTO_RES_TIME != null)
                    strAutoRestartTime = ServiceManager.UtilityManager.AESDK_CONFIG.AUTO_RES_TIME;

                string[] strRestartTimeArr = strAutoRestartTime.Split(':');
                try
                {
                    // A non-numeric hour falls back to 0, so the restart then happens in the
                    // midnight hour. A value without ':' is parsed whole as the hour.
                    restartHour = Int32.Parse(strRestartTimeArr[0].ToString());
                }
                catch (Exception exP)
                {
                    restartHour = 0;
                    WriteErrorLog(1, "Error in Getting CheckAutoRestart Hours from Config : >>> " + exP.Message);
                }

                // Example: AUTO_RES_TIME '03:15' with STORE_ID ending in '42' restarts at 03:42,
                // because the configured minutes are replaced by the store-derived minute.
                restartMins = inKeyExchangeMins;

                #region Restart RegService
                if (hour == restartHour && minute == restartMins)
                {
                    WriteLog(1, "Restarting service for Daily Reboot, Time : " + strDateTime);

                    // The restart runs only when ADSDK_DLL_PATH is empty. With it set, the time
                    // still matches but nothing is restarted.
                    if (string.IsNullOrEmpty(ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH))
                    {
                        System.Threading.Thread.Sleep(2000);
                        ServiceManager.UtilityManager.GlobalVar.RestartTelbedorEnterpriseService();
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                WriteErrorLog(1, "Exception in CheckAutoRestart : " + ex.Message);
            }
        }

        // This method is used only for slave
        public string GetSCPDetailsForSlave(bool isMasterLogUploaded)
        {
            string getSCPDetailsForSlaveResponse = string.Empty;

            try
            {
                WriteLog(1, "In GetSCPDetails function to get SCP Details for Slave");

                #region Response to schedule log upload on slave
                SCPDetailsForSlave objTemp = new SCPDetailsForSlave();
                objTemp.ServerIP = "";
                objTemp.UserName = "";
                objTemp.Password = "";
                objTemp.Port = "22";
                objTemp.CCTID = "01";
                objTemp.ResponseCode = "40001";
                objTemp.POSID = "01";
                objTemp.SID = ServiceManager.UtilityManager.AESDK_CONFIG.STORE_ID;
                objTemp.UploadPath = "";
                objTemp.MasterLogUploadStatus = "Y";

                // if Master logs are not uploaded set status to N
                if(!isMasterLogUploaded)
                {
                    objTemp.MasterLogUploadStatus = "N";
                }

                string strJson = GlobalVar.SerializeJson(objTemp, true, false);
                var data = UtilsMethods.StringToHex(strJson);
                getSCPDetailsForSlaveResponse = "<<STX>><<SYNCGETSCPDETAILS>>&Data=" + data + "&AdditionalInfo={}<<ETX>>";
                #endregion

                if (!isMasterLogUploaded)
                {
                    WriteLog(1, "Master's Logs are NOT Uploaded yet.");
                    // send this response and skip log upload
                    return getSCPDetailsForSlaveResponse;
                }

                string strServerIP = string.Empty;
                string strUserName = string.Empty;
                string strPassword = string.Empty;
                string strUploadPath = string.Empty;

                // The port defaults to 22 and is replaced only in the host path, by the host's
                // Download_Port.
                string strPort = "22";

                // This is the same mode split as in CheckAutoRestart, except that a POS_MODE other
                // than 1 returns the default reply without fetching anything.
                if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 1 && ServiceManager.UtilityManager.AESDK_CONFIG.SENDREGREQUESTVIACCT)
                {
                    if (!ServiceManager.UtilityManager.AESDK_CONFIG.IS_REGISTERED)
                    {
                        WriteLog(1, "AESDK not registered - LOG UPLOAD PROCESS SKIPPED");
                        // This is the only path that returns an empty string instead of a framed
                        // reply.
                        return "";
                    }

                    WriteLog(1, "Getting SCP Details Via BELTETRA");
                    // Get CCTID
                    Hashtable htTemp = new Hashtable();
                    htTemp = GlobalVar.htConfig;
                    string strTemp = string.Empty;
                    GetSCPDetailsResponse responseGetScpDetails = new GetSCPDetailsResponse();

                    if (htTemp != null && htTemp.Count > 0)
                    {
                        WriteLog(1, "Many to Many Case found while Getting SCP Details");
                        foreach (DictionaryEntry deTemp in htTemp)
                        {
                            // Unlike CheckAutoRestart, the lock folder here is always under the
                            // application base directory, even when ADSDK_DLL_PATH is set.
                            string LockFilePath = AppDomain.CurrentDomain.BaseDirectory + "\\Locks\\";

                            if (Directory.Exists(LockFilePath))
                            {
                                string[] filePathsExist = Directory.GetFiles(LockFilePath);
                                if (filePathsExist != null && filePathsExist.Length > 0)
                                {
                                    bool isLockExist = false;
                                    foreach (string filePath in filePathsExist)
                                    {
                                        if (filePath.Contains(deTemp.Value.ToString()))
                                        {
                                            WriteLog(1, "Found Lock Exist while getting SCP details for BELTETRA IP : " + deTemp.Value.ToString() + " and BELTETRA ID : " + deTemp.Key.ToString());
                                            WriteLog(1, "Can Not proceed  Log Upload with CCTID : " + deTemp.Key.ToString());
                                            isLockExist = true;
                                            break;
                                        }
                                    }

                                    if (isLockExist) continue;
                                }
                            }

                            // An empty or malformed reply makes Deserialize throw. The outer catch
                            // then returns the default '40001' reply and stops trying further
                            // terminals.
                            strTemp = DoGetScpDetails("127.0.0.1", ServiceManager.UtilityManager.AESDK_CONFIG.BELTETRA_PORT, deTemp.Key.ToString());

                            responseGetScpDetails = new GetSCPDetailsResponse();
                            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(GetSCPDetailsResponse));
                            object result = serializer.Deserialize(new StringReader(strTemp));
                            responseGetScpDetails = (GetSCPDetailsResponse)result;

                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Response Code with CCTID " + deTemp.Key.ToString() + " : " + responseGetScpDetails.ResponseCode);
                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Response Text: with CCTID " + deTemp.Key.ToString() + " : " + responseGetScpDetails.ResponseText);

                            if (responseGetScpDetails.ResponseCode == "00000")
                            {
                                log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Received SCP Details Successfully for CCTID : " + deTemp.Key.ToString());
                                break;
                            }
                        }
                    }
                    else
                    {
                        WriteLog(1, "One to One Case found while Getting SCP Details");
                        string strTempCCTIP = string.Empty;
                        if (htConnectivityCheck != null && htConnectivityCheck.Count > 0)
                        {
                            ICollection beltetraCheckKeys = htConnectivityCheck.Keys;
                            foreach (var checkKey in beltetraCheckKeys)
                            {
                                strTempCCTIP = checkKey.ToString();
                                break;
                            }
                        }

                        string LockFilePath = AppDomain.CurrentDomain.BaseDirectory + "\\Locks\\";

                        if (Directory.Exists(LockFilePath))
                        {
                            string[] filePathsExist = Directory.GetFiles(LockFilePath);
                            if (filePathsExist != null && filePathsExist.Length > 0)
                            {
                                bool isLockExist = false;
                                foreach (string filePath in filePathsExist)
                                {
                                    if (filePath.Contains(strTempCCTIP))
                                    {
                                        WriteLog(1, "Found Lock Exist while getting SCP details for BELTETRA IP : " + strTempCCTIP);
                                        WriteLog(1, "Can Not proceed  Log Upload with CCTIP : " + strTempCCTIP);
                                        isLockExist = true;
                                        break;
                                    }
                                }

                                // A lock on the single terminal returns the default '40001' reply
                                // without contacting it.
                                if (isLockExist) return getSCPDetailsForSlaveResponse;
                            }
                        }

                        // BELTETRA IP not configured. Getting from previous transaction hash table
                        strTemp = DoGetScpDetails("127.0.0.1", ServiceManager.UtilityManager.AESDK_CONFIG.BELTETRA_PORT, "");

                        responseGetScpDetails = new GetSCPDetailsResponse();
                        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(GetSCPDetailsResponse));
                        object result = serializer.Deserialize(new StringReader(strTemp));
                        responseGetScpDetails = (GetSCPDetailsResponse)result;
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Response Code: " + responseGetScpDetails.ResponseCode);
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Response Text: " + responseGetScpDetails.ResponseText);
                    }


                    // On '00000' the details are copied as received, without encryption, and the
                    // reply carries ResponseCode '000'. Any other code leaves the default reply in
                    // place.
                    if (responseGetScpDetails.ResponseCode == "00000")
                    {
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Received SCP details from host via BELTETRA. ");

                        if (string.IsNullOrEmpty(responseGetScpDetails.ServerIP))
                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "ServerIP is null");
                        else
                            strServerIP = responseGetScpDetails.ServerIP;

                        if (string.IsNullOrEmpty(responseGetScpDetails.UserName))
                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "UserName is null");
                        else
                            strUserName = responseGetScpDetails.UserName;

                        if (string.IsNullOrEmpty(responseGetScpDetails.Password))
                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Password is null");
                        else
                            strPassword = responseGetScpDetails.Password;

                        if (string.IsNullOrEmpty(responseGetScpDetails.UploadPath))
                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "UploadPath is null");
                        else
                            strUploadPath = responseGetScpDetails.UploadPath;

                        log.Info(GlobalVar.gThreadNo(1) + "SCP Details ResponseCode : " + responseGetScpDetails.ResponseCode + ", ResponseText : " + responseGetScpDetails.ResponseText);

                        SCPDetailsForSlave objSlaveTemp = new SCPDetailsForSlave();
                        objSlaveTemp.ServerIP = strServerIP;
                        objSlaveTemp.UserName = strUserName;
                        objSlaveTemp.Password = strPassword;
                        objSlaveTemp.Port = strPort;
                        // CCTID and POSID in the slave reply are fixed at '01' whichever terminal
                        // actually answered.
                        objSlaveTemp.CCTID = "01";
                        objSlaveTemp.ResponseCode = "000";
                        objSlaveTemp.POSID = "01";
                        objSlaveTemp.SID = ServiceManager.UtilityManager.AESDK_CONFIG.STORE_ID;
                        objSlaveTemp.UploadPath = strUploadPath;
                        objSlaveTemp.MasterLogUploadStatus = "Y";
                        string strResponseTemp = GlobalVar.SerializeJson(objSlaveTemp, true, false);
                        var dataTemp = UtilsMethods.StringToHex(strResponseTemp);
                        getSCPDetailsForSlaveResponse = "<<STX>><<SYNCGETSCPDETAILS>>&Data=" + dataTemp + "&AdditionalInfo={}<<ETX>>";

                    }
                }

                else if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 1 && !ServiceManager.UtilityManager.AESDK_CONFIG.SENDREGREQUESTVIACCT)
                {
                    string strResponse = string.Empty;
                    #region Build getSCPDetails request

                    log.Info(GlobalVar.gThreadNo(1) + "# BUILDING  GETSCPDOWNLOADDETAILSREQUEST.");

                    // Without SENDREGREQUESTVIACCT, the details come straight from the host
                    // service. A getSCPDownloadDetailsRequest carrying the corporate and terminal
                    // IDs is serialized to JSON with null members omitted, hex-encoded, and
                    // wrapped between the literal texts 'STX' and 'ETX' inside a JSON envelope
                    // that names the method.
                    getSCPDownloadDetailsRequest objGetSCPDetailsHost = new getSCPDownloadDetailsRequest();
                    objGetSCPDetailsHost.Corporate_ID = ServiceManager.UtilityManager.AESDK_CONFIG.CORPORATE_ID.ToString();
                    objGetSCPDetailsHost.Terminal_ID = ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID;

                    JsonSerializerSettings settings = new JsonSerializerSettings();
                    settings.NullValueHandling = NullValueHandling.Ignore;

                    string strHostJson = JsonConvert.SerializeObject(objGetSCPDetailsHost, settings);
                    var hostData = UtilsMethods.StringToHex(strHostJson);

                    strResponse = "{\"methodName\":\"getSCPDownloadDetails\",\"formFactorInstallation\":\"STX" + hostData + "ETX\"}";
                    #endregion

                    // The logged copy of the request is AES-encrypted with
                    // GlobalVar.CONSTENCRYPTKEY followed by the current time formatted
                    // 'ddMMyyyyhhmmss', which uses a 12-hour clock.
                    log.Info(GlobalVar.gThreadNo(1) + "# REQUEST SEND TO HOST : " + UtilsMethods.AESEncryptedText(strResponse, GlobalVar.CONSTENCRYPTKEY + DateTime.Now.ToString("ddMMyyyyhhmmss"), null) + " Time : " + DateTime.Now.ToString("ddMMyyyyhhmmss"));

                    ClGaldeNoHostService clHostService = new ClGaldeNoHostService();
                    // '/getSCPDownloadDetails' is appended to both the primary and the secondary
                    // DEVICE_SERVICE URL when sending.
                    string primaryServerURL = clHostService.GetHostURL(UrlType.DEVICE_SERVICE, UrlMode.PRIMARY);

                    string secondaryServerURL = clHostService.GetHostURL(UrlType.DEVICE_SERVICE, UrlMode.SECONDARY);

                    string strSCPResponse = string.Empty;
                    // There are up to three rounds. Each round sends to the primary with a 60 s
                    // timeout, and a reply whose first field (split on the 0x1C character) is '00'
                    // ends the loop. If the primary fails within 40 s, the secondary gets what
                    // remains of the 60 s, and success there ends the loop. For example, a primary
                    // failure after 5 s gives the secondary 55 000 ms, while a failure after 45 s
                    // ends the loop without trying the secondary.
                    for (int k = 0; k < 3; k++)
                    {
                        string[] responseCode = new string[0];
                        log.Info(GlobalVar.gThreadNo(1) + "Counter=> " + (k + 1));
                        //send request
                        log.Info(GlobalVar.gThreadNo(1) + "Request send to Primary server : " + primaryServerURL);

                        DateTime dtstart = DateTime.Now;
                        ClGaldeNoHostService HostService = new ClGaldeNoHostService();
                        strSCPResponse = HostService.ProcessHostRequest(strResponse, primaryServerURL + "/getSCPDownloadDetails", 60000, GlobalVar.gintClientNo);
                        DateTime dtend = DateTime.Now;
                        TimeSpan span = dtend.Subtract(dtstart);

                        responseCode = strSCPResponse.Split((char)28);
                        if (responseCode[0] != "00" && span.TotalMilliseconds < 40000)
                        {
                            //retry on secondary server
                            log.Info(GlobalVar.gThreadNo(1) + "Primary server not reachable, retrying on secondary server : " + secondaryServerURL);
                            strSCPResponse = HostService.ProcessHostRequest(strResponse, secondaryServerURL + "/getSCPDownloadDetails", System.Convert.ToInt32(60000 - span.TotalMilliseconds), GlobalVar.gintClientNo);
                            responseCode = strSCPResponse.Split((char)28);

                            if (responseCode[0] == "00")
                            {
                                // Setting k to 3 fails the loop condition and so acts as a break.
                                // A failure on the secondary leaves k alone and starts another
                                // round.
                                k = 3;
                            }
                        }
                        else
                        {
                            k = 3;
                        }
                    }

                    #region Parse getSCPDownloadDetails reponse
                    getSCPDownloadDetailsResponse objGetSCPDetailsHostResponse = new getSCPDownloadDetailsResponse();
                    log.Info(GlobalVar.gThreadNo(1) + "In ParseSCPDownloadDetailsResponse=>>");
                    string responseDataHex = string.Empty;
                    // The hex payload sits between the literal texts 'STX' and 'ETX' in the host
                    // reply. An empty decode skips deserialization and leaves every detail and the
                    // response code unset in the slave reply.
                    responseDataHex = strSCPResponse.Between("STX", "ETX");
                    string strSCPResponseTemp = UtilsMethods.HexToString(responseDataHex);
                    if (!string.IsNullOrEmpty(strSCPResponseTemp))
                    {
                        // Malformed JSON makes DeserializeObject throw, and the outer catch
                        // returns the default '40001' reply.
                        objGetSCPDetailsHostResponse = JsonConvert.DeserializeObject<getSCPDownloadDetailsResponse>(strSCPResponseTemp);
                    }

                    log.Info(GlobalVar.gThreadNo(1) + "# HOST RESPONSE RECEIVED, Time : " + DateTime.Now.ToString("ddMMyyyyhhmmss"));
                    #endregion

                    strServerIP = objGetSCPDetailsHostResponse.Download_Sever_IP;
                    strUserName = objGetSCPDetailsHostResponse.User_Name;
                    strPassword = objGetSCPDetailsHostResponse.Password;
                    strUploadPath = objGetSCPDetailsHostResponse.Application_path;
                    strPort = objGetSCPDetailsHostResponse.Download_Port;

                    #region Build slave response

                    log.Info(GlobalVar.gThreadNo(1) + "SCP Details from Host ResponseCode : " + objGetSCPDetailsHostResponse.Response_Code + ", ResponseText : " + objGetSCPDetailsHostResponse.Response_Text);

                    SCPDetailsForSlave objSlaveTemp = new SCPDetailsForSlave();

                    objSlaveTemp.ServerIP = strServerIP;
                    objSlaveTemp.UserName = strUserName;
                    objSlaveTemp.Password = strPassword;
                    objSlaveTemp.Port = strPort;
                    objSlaveTemp.CCTID = "01";
                    // Unlike the terminal path, the host's own response code is passed through to
                    // the slave unchanged, whatever its value.
                    objSlaveTemp.ResponseCode = objGetSCPDetailsHostResponse.Response_Code;
                    objSlaveTemp.POSID = "01";
                    objSlaveTemp.SID = ServiceManager.UtilityManager.AESDK_CONFIG.STORE_ID;
                    objSlaveTemp.UploadPath = strUploadPath;
                    objSlaveTemp.MasterLogUploadStatus = "Y";
                    string strResponseTemp = GlobalVar.SerializeJson(objSlaveTemp, true, false);
                    var dataTemp = UtilsMethods.StringToHex(strResponseTemp);

                    getSCPDetailsForSlaveResponse = "<<STX>><<SYNCGETSCPDETAILS>>&Data=" + dataTemp + "&AdditionalInfo={}<<ETX>>";

                    #endregion
                }

            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in GetSCPDetailsForSlave : " + ex.Message);
            }

            return getSCPDetailsForSlaveResponse;
        }

        /// <summary>
        /// Each info line is prefixed with ClientNo minus one, zero-padded to five characters.
        /// Client 1 gives '00000 - ' and client 12 gives '00011 - ', while a ClientNo of 0 gives
        /// '000-1 - '.
        /// </summary>
        public void WriteLog(int ClientNo, string LogText)
        {
            log.Info((ClientNo - 1).ToString().PadLeft(5, '0') + " - " + LogText);
        }

        /// <summary>
        /// Uses the same prefix rule as WriteLog and logs at error level.
        /// </summary>
        public void WriteErrorLog(int ClientNo, string LogText)
        {
            log.Error((ClientNo - 1).ToString().PadLeft(5, '0') + " - " + LogText);
        }

        /// <summary>
        /// Maps a request's opening tag to the opening tag of the response expected back, matching
        /// against the upper-cased request so case does not matter. The checks run in order and the
        /// first hit wins. Because each pattern includes its '&lt;' and '&gt;',
        /// '&lt;TRANSREQUEST&gt;' does not match inside '&lt;CANCELLASTTRANSREQUEST&gt;'. An
        /// unrecognised request yields an empty string, which is also logged.
        /// </summary>
        public string GetExpectedResponse(string strRequest, int inClientNo)
        {
            string strExpectedResponse = string.Empty;
            try
            {
                if (strRequest.ToUpper().Contains("<GETCARDDATAREQUEST>"))
                {
                    strExpectedResponse = "<GetCardDataResponse>";
                }
                else if (strRequest.ToUpper().Contains("<CCTTICKETDISPLAYREQUEST>"))
                {
                    // The request and response names here differ in their stem: the CCT-named
                    // display request expects the BELTETRA-named display response.
                    strExpectedResponse = "<BELTETRATicketDisplayResponse>";
                }
                else if (strRequest.ToUpper().Contains("<TRANSREQUEST>"))
                {
                    strExpectedResponse = "<TransResponse>";
                }
                else if (strRequest.ToUpper().Contains("<CLOSETRANSACTIONREQUEST>"))
                {
                    strExpectedResponse = "<CloseTransactionResponse>";
                }
                else if (strRequest.ToUpper().Contains("<SIGNATUREVECTORREQUEST>"))
                {
                    strExpectedResponse = "<SignatureVectorResponse>";
                }
                else if (strRequest.ToUpper().Contains("<GETUSERINPUTREQUEST>"))
                {
                    strExpectedResponse = "<GetUserInputResponse>";
                }
                else if (strRequest.ToUpper().Contains("<SHOWLISTREQUEST>"))
                {
                    strExpectedResponse = "<ShowListResponse>";
                }
                else if (strRequest.ToUpper().Contains("<SHOWSCREENREQUEST>"))
                {
                    strExpectedResponse = "<ShowScreenResponse>";
                }
                else if (strRequest.ToUpper().Contains("<BYPASSSCREENREQUEST>"))
                {
                    strExpectedResponse = "<ByPassScreenResponse>";
                }
                else if (strRequest.ToUpper().Contains("<GETSIGNATURESTATUSREQUEST>"))
                {
                    strExpectedResponse = "<GetSignatureStatusResponse>";
                }
                else if (strRequest.ToUpper().Contains("<CANCELLASTTRANSREQUEST>"))
                {
                    strExpectedResponse = "<CancelLastTransResponse>";
                }
                else if (strRequest.ToUpper().Contains("<PLCCAPPLICATIONREQUEST>"))
                {
                    strExpectedResponse = "<PLCCApplicationResponse>";
                }
                else if (strRequest.ToUpper().Contains("<SETLIMITREQUEST>"))
                {
                    strExpectedResponse = "<SetLimitResponse>";
                }
                else if (strRequest.ToUpper().Contains("<GETACCOUNTLOOKUPREQUEST>"))
                {
                    strExpectedResponse = "<GetAccountLookupResponse>";
                }
                else if (strRequest.ToUpper().Contains("<FLOORLIMITOVERRIDEREQUEST>"))
                {
                    strExpectedResponse = "<FloorLimitOverrideResponse>";
                }
                else if (strRequest.ToUpper().Contains("<CALIBRATECCTREQUEST>"))
                {
                    strExpectedResponse = "<CalibrateBELTETRAResponse>";
                }
                else if (strRequest.ToUpper().Contains("<RESTARTCCTREQUEST>"))
                {
                    strExpectedResponse = "<RestartBELTETRAResponse>";
                }
                else if (strRequest.ToUpper().Contains("<EMAILOPTIONREQUEST>"))
                {
                    strExpectedResponse = "<EmailOptionResponse>";
                }
                else if (strRequest.ToUpper().Contains("<GETCARDBINREQUEST>"))
                {
                    strExpectedResponse = "<GetCardBINResponse>";
                }
                else if (strRequest.ToUpper().Contains("<GETSTATUSREQUEST>"))
                {
                    strExpectedResponse = "<GetStatusResponse>";
                }
                else if (strRequest.ToUpper().Contains("<SIGNATUREREQUEST>"))
                {
                    strExpectedResponse = "<SignatureResponse>";
                }
                else if (strRequest.ToUpper().Contains("<VOUCHERCLEARRESPONSE>"))
                {
                    strExpectedResponse = "<VoucherClearResponse>";
                }
                else if (strRequest.ToUpper().Contains("<WICCARDREQUEST>"))
                {
                    strExpectedResponse = "<WICCardResponse>";
                }
                else if (strRequest.ToUpper().Contains("<SETCASHBACKLIMITREQUEST>"))
                {
                    strExpectedResponse = "<SetCashBackLimitResponse>";
                }
                else if (strRequest.ToUpper().Contains("<OTHERAMOUNTREQUEST>"))
                {
                    strExpectedResponse = "<OtherAmountResponse>";
                }
                else if (strRequest.ToUpper().Contains("<GETSTOREDBATCHREQUEST>"))
                {
                    strExpectedResponse = "<GetStoredBatchResponse>";
                }
                else if (strRequest.ToUpper().Contains("<UPLOADSTOREDBATCHREQUEST>"))
                {
                    strExpectedResponse = "<UploadStoredBatchResponse>";
                }
                else if (strRequest.ToUpper().Contains("<GETSCPDETAILSREQUEST>"))
                {
                    strExpectedResponse = "<GetSCPDetailsResponse>";
                }
                else if (strRequest.ToUpper().Contains("<CALIBRATIONREQUEST>"))
                {
                    strExpectedResponse = "<CalibrationResponse>";
                }
                else if (strRequest.ToUpper().Contains("<CONFIRMEMAILREQUEST>"))
                {
                    strExpectedResponse = "<ConfirmEmailResponse>";
                }
                else if (strRequest.ToUpper().Contains("<SESSIONREQUEST>"))
                {
                    strExpectedResponse = "<SessionResponse>";
                }
                else if (strRequest.ToUpper().Contains("<POSFEATUREDLISTREQUEST>"))
                {
                    strExpectedResponse = "<PosFeaturedListResponse>";
                }
                else if (strRequest.ToUpper().Contains("<SETSTATICIPADDRREQUEST>"))
                {
                    strExpectedResponse = "<SetStaticIPAddrResponse>";
                }

                #region NEW REQUESTS/RESPONSES
                else if (strRequest.ToUpper().Contains("<LANEREQUEST>"))
                {
                    strExpectedResponse = "<LaneResponse>";
                }
                else if (strRequest.ToUpper().Contains("<SETCONFIGPARAMREQUEST>"))
                {
                    strExpectedResponse = "<SetConfigParamResponse>";
                }
                else if (strRequest.ToUpper().Contains("<GETCONFIGPARAMREQUEST>"))
                {
                    strExpectedResponse = "<GetConfigParamResponse>";
                }
                else if (strRequest.ToUpper().Contains("<CCTCONFIGURATIONREQUEST>"))
                {
                    strExpectedResponse = "<BELTETRAConfigurationResponse>";
                }
                else if (strRequest.ToUpper().Contains("<DEREGISTRATIONREQUEST>"))
                {
                    strExpectedResponse = "<DeRegistrationResponse>";
                }
                else if (strRequest.ToUpper().Contains("<FILEDOWNLOADERREQUEST>"))
                {
                    strExpectedResponse = "<FileDownloaderResponse>";
                }
                else if (strRequest.ToUpper().Contains("<GETTOKENREQUEST>"))
                {
                    // A token request is mapped to the same response tag as a card BIN request.
                    strExpectedResponse = "<GetCardBINResponse>";
                }
                #endregion
            }
            catch (Exception ex)
            {
                WriteErrorLog(1, "Exception in GetExpectedResponse : " + ex.Message);
            }
            WriteLog(inClientNo, "Expected Response : " + strExpectedResponse);
            return strExpectedResponse;
        }

        /// <summary>
        /// Sends a GetSCPDetailsRequest for strCCTID over a new TCP connection to strIP:intPort and
        /// returns the reply text, which callers deserialize as XML. Connection, send and receive
        /// failures are logged and return an empty string.
        /// </summary>
        public string DoGetScpDetails(string strIP, int intPort, string strCCTID)
        {
            string result = string.Empty;
            try
            {

                // The request uses the tag-wrapped '&name=value' layout that GetIdentityData's
                // first pass reads. POSID, APPID, ClerkID and ThreadID are left empty, and an
                // empty strCCTID sends an empty CCTID.
                string str = "<<STX>><GetSCPDetailsRequest>&POSID=&APPID=&CCTID=" + strCCTID + "&ClerkID=&CorporateID=" + ServiceManager.UtilityManager.AESDK_CONFIG.CORPORATE_ID + "&ThreadID=</GetSCPDetailsRequest>&AdditionalInfo=&JParam={}<<ETX>>";

                WriteLog(1, "In DoGetScpDetails: " + str);

                Socket socket = null;

                try
                {
                    socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    string ip = strIP;

                    // intPort passes through a string into Int16, so a port above 32767 throws
                    // OverflowException. That is not a SocketException, so the outer catch logs it
                    // and an empty string is returned.
                    int port = Convert.ToInt16(intPort.ToString(), 10);
                    IPAddress ipAdd = IPAddress.Parse(ip);
                    IPEndPoint remoteEP = new IPEndPoint(ipAdd, port);

                    socket.Connect(remoteEP);
                }
                catch (SocketException exP)
                {
                    WriteLog(1, "DoGetScpDetails - Error in connecting to socket: " + exP.Message);
                }

                try
                {
                    string strRequest = str;
                    byte[] data = Encoding.UTF8.GetBytes(strRequest.ToString());
                    // If the connect failed, Send throws on the unconnected socket. That exception
                    // is logged, and the receive step fails the same way.
                    socket.Send(data);
                    socket.ReceiveTimeout = 300000;
                    System.Threading.Thread.Sleep(400);
                }
                catch (SocketException exP)
                {
                    WriteLog(1, "DoGetScpDetails - Error in sending request: " + exP.Message);
                }

                try
                {
                    Byte[] bytes = new Byte[50000];
                    // As in DeleteOldLockFiles, this is a single Receive call of at most 50 000
                    // bytes, bounded by the 300 000 ms timeout set above.
                    int bytesRec = socket.Receive(bytes);
                    Decoder utf8Decoder = Encoding.UTF8.GetDecoder();
                    char[] charsInBuffer = new Char[bytesRec];
                    int charCount = utf8Decoder.GetChars(bytes, 0, bytesRec, charsInBuffer, 0);

                    string strReceived = new string(charsInBuffer);
                    // The group separator, record separator, STX and ETX control characters are
                    // removed, leaving only the text that callers deserialize into
                    // GetSCPDetailsResponse.
                    strReceived = strReceived.Replace("\u001d", "");
                    strReceived = strReceived.Replace("\u001e", "");
                    strReceived = strReceived.Replace("\u0002", "");
                    strReceived = strReceived.Replace("\u0003", "");
                    result = strReceived;
                    WriteLog(1, "DoGetScpDetails - Received response from BELTETRA");
                }
                catch (SocketException exP)
                {
                    WriteLog(1, "DoGetScpDetails - Error in receiving  response: " + exP.Message);
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in DoGetScpDetails: " + ex.Message);
            }
            return result;
        }

    }
}
