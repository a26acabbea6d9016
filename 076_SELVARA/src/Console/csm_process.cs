/*
 * Builds XML requests for a remote token service, sends them with myWebClient and reads back the
 * PayDataResponse element. It returns an empty string when a request cannot be formed or no such
 * element comes back. process_csm_trans picks the request builder by transaction type. GetToken,
 * GetPing, GetAccount and GetBin call it with a fixed type, while UpdateToken builds and sends an
 * update_stoken request itself. The local_getkey type instead issues a locally built number at
 * once and parks the request in the static local_token_assigned table, which is saved to
 * local_csm_saf.cfg on each change. A background thread forwards parked entries about every ten
 * seconds and removes those that got a response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SELVARA.Collection;


namespace SELVARA.Console
{
    public class csm_process
    {
        /// <summary>
        /// ping sends the fixed account 1. getkey uses the hashtable builder only when a hashtable
        /// is given, and getcc and getbin send the account alone. Any other type, and any builder
        /// failure, leaves the request empty and returns '' without contacting the server.
        /// </summary>
        public static string process_csm_trans(
            string ip,
            HashtableFIPay req_hash, // Use NULL here if you want to pass the "account number" to get the stoken (0000 PAN)
            string account,
            CSM_tran_type_Enum trantype)
        {
            string request = "";

            switch (trantype)
            {
                case CSM_tran_type_Enum.ping:
                    request = FormatCsmTransReq("1", CSM_tran_type_Enum.ping);
                    break;
                case CSM_tran_type_Enum.getkey:
                    if (req_hash == null)
                        request = FormatCsmTransReq(account, trantype);
                    else
                        request = FormatCsmTransReq(req_hash, account, trantype);
                    break;
                // local_getkey never reaches the network: the local number is returned as is, not
                // passed through FormatCsmTransResp. Local_Get_Token reads the hashtable without a
                // null check, so this type needs a non-null req_hash.
                case CSM_tran_type_Enum.local_getkey: {
                        request = Local_Get_Token(req_hash, account, trantype);
                        return request;
                    }
                case CSM_tran_type_Enum.update_local_getkey:
                    request = FormatCsmTransReq(req_hash, "", CSM_tran_type_Enum.update_local_getkey);
                    break;
                case CSM_tran_type_Enum.getcc:
                case CSM_tran_type_Enum.getbin:
                    request = FormatCsmTransReq(account, trantype);
                    break;
            }

            if (request == "")
                return "";

            // The third argument is true only when the address text contains ':443'. An empty
            // reply from the send gives '' from FormatCsmTransResp.
            string response = myWebClient.SendTrans(ip, request, ip.Contains(":443") ? true : false);

            return FormatCsmTransResp(response);
        }

        /// <summary>
        /// Sends update_stoken, which process_csm_trans has no case for. The hashtable's IxPinBlock
        /// value is what goes out as StoreToken.
        /// </summary>
        public static string UpdateToken(string ip, HashtableFIPay req_hash)
        {
            string request = FormatCsmTransReq(req_hash, "", CSM_tran_type_Enum.update_stoken);

            if (request == "")
                return "";

            string response = myWebClient.SendTrans(ip, request, ip.Contains(":443") ? true : false);

            return FormatCsmTransResp(response);
        }

        public static string GetToken(string ip, HashtableFIPay req_hash)
        {
            return GetToken(ip, req_hash, null);
        }

        /// <summary>
        /// The cast selects the three-argument overload with a null hashtable, so the data goes
        /// through the account-only builder.
        /// </summary>
        public static string GetToken(string ip, string data)
        {
            return GetToken(ip, (HashtableFIPay)null, data);
        }

        public static string GetToken(string ip, HashtableFIPay req_hash, string data)
        {
            return process_csm_trans(ip, req_hash, data, CSM_tran_type_Enum.getkey);
        }

        public static string GetPing(string ip)
        {
            return process_csm_trans(ip, null, "", CSM_tran_type_Enum.ping);
        }

        public static string GetAccount(string ip, string account)
        {
            return process_csm_trans(ip, null, account, CSM_tran_type_Enum.getcc);
        }

        public static string GetBin(string ip, string account)
        {
            return process_csm_trans(ip, null, account, CSM_tran_type_Enum.getbin);
        }

        /// <summary>
        /// With a hashtable it defers to the two-argument form and ignores data. Without one, data
        /// is parsed as key-value text. If that text has a name key, a new hashtable gets the name
        /// as store number and the whole data text as account; otherwise data is sent as the
        /// account alone. Exceptions are logged and become ''.
        /// </summary>
        public static string FormatCsmTransReq(HashtableFIPay req_hash, string data, CSM_tran_type_Enum trantype)
        {
            try
            {
                if (req_hash == null)
                {
                    HashtableIgnoreCase hash = new HashtableIgnoreCase();
                    hash.StringKeysValues = data;
                    if (hash.Contains("name"))
                    {
                        req_hash = new HashtableFIPay();
                        req_hash[FIPAY_ENUM.IxStoreNumber] = hash["name"].ToString();
                        req_hash[FIPAY_ENUM.IxAccount] = data;

                        return FormatCsmTransReq(req_hash, trantype);
                    }
                    else
                    {
                        return FormatCsmTransReq(data, trantype);
                    }
                }
                else
                {
                    return FormatCsmTransReq(req_hash, trantype);
                }
            }
            catch (Exception ex)
            {
                BaseRout.LogException(ex, "Format CSM request failed.");
            }
            return "";
        }

        /// <summary>
        /// Card type and MAC are trimmed. MAC is added only when non-blank after trimming, while
        /// every other field is always present, empty or not. TranType is the enum member name,
        /// such as getkey. A null hashtable throws inside the try and comes back as ''.
        /// </summary>
        public static string FormatCsmTransReq(HashtableFIPay req_hash, CSM_tran_type_Enum trantype)
        {
            try
            {
                HashtableIgnoreCase hash = new HashtableIgnoreCase();

                string cur_type = req_hash.GetString(FIPAY_ENUM.IxCardType).Trim();
                string tep_mac = req_hash.GetString(FIPAY_ENUM.IxMACField).Trim();

                hash["MessageType"] = "AV0";
                hash["DebitCredit"] = cur_type;
                hash["StoreNumber"] = req_hash.GetString(FIPAY_ENUM.IxStoreNumber);
                hash["TerminalNumber"] = req_hash.GetString(FIPAY_ENUM.IxTerminalNumber);
                hash["Invoice"] = req_hash.GetString(FIPAY_ENUM.IxInvoice);
                hash["TranType"] = trantype.ToString();
                hash["PayDataRequest"] = req_hash.GetString(FIPAY_ENUM.IxAccount);
                hash["MethodName"] = "";
                hash["ApplicationName"] = "";
                hash["UserID"] = "";
                hash["StoreToken"] = req_hash.GetString(FIPAY_ENUM.IxPinBlock); // Old Fipay Pin commands for GetToken and GetCc had StoreToken in PinBlock, hate this mess
                if (tep_mac.Length > 0)
                    hash["MAC"] = tep_mac;

                return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                    "<XMLAJBFipayRequest version = \"1.0\">" + hash.StringKeysValuesXml + "</XMLAJBFipayRequest>";
            }
            catch (Exception ex)
            {
                BaseRout.LogException(ex, "Format CSM request failed.");
            }
            return "";
        }

        /// <summary>
        /// A null or empty account is logged as a format error and gives '', so nothing is sent.
        /// Store, terminal, invoice and card fields go out empty.
        /// </summary>
        public static string FormatCsmTransReq(string account, CSM_tran_type_Enum trantype)
        {
            try
            {
                if (string.IsNullOrEmpty(account))
                {
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Incorrect_Message_Format, "Empty CSM request received.");
                    return "";
                }

                HashtableIgnoreCase hash = new HashtableIgnoreCase();

                hash["MessageType"] = "AV0";
                hash["DebitCredit"] = "";
                hash["StoreNumber"] = "";
                hash["TerminalNumber"] = "";
                hash["Invoice"] = "";
                hash["TranType"] = trantype.ToString();
                hash["PayDataRequest"] = account;
                hash["MethodName"] = "";
                hash["ApplicationName"] = "";
                hash["UserID"] = "";

                return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                    "<XMLAJBFipayRequest version = \"1.0\">" + hash.StringKeysValuesXml + "</XMLAJBFipayRequest>";
            }
            catch (Exception ex)
            {
                BaseRout.LogException(ex, "Format CSM request failed.");
            }
            return "";
        }

        /// <summary>
        /// Gives '' for an empty response, for XML without PayDataResponse and for text that fails
        /// to parse, so callers see these the same as an empty PayDataResponse value.
        /// </summary>
        public static string FormatCsmTransResp(string response)
        {
            try
            {
                if (string.IsNullOrEmpty(response))
                    return "";

                HashtableIgnoreCase hash = new HashtableIgnoreCase();
                hash.StringKeysValuesXml = response;
                if (hash.Contains("PayDataResponse"))
                {
                    return hash.GetString("PayDataResponse");
                }
            }
            catch (Exception ex)
            {
                BaseRout.LogException(ex, "Format CSM response failed.");
            }
            return "";
        }

        // STAN should never get longer than 6 digits (i.e. 001-999998), hate to open
        //   db or create temp tables.
        public int next_pos_stan_number = 1;

        /// <summary>
        /// Maps each locally issued number to the request XML saved for it. The table object is the
        /// lock taken around every change to it and every load or save of its file.
        /// </summary>
        public static HashtableIgnoreCase local_token_assigned = new HashtableIgnoreCase();

        /// <summary>
        /// The number is 9, the last digit of the year, the store number padded to 5, the terminal
        /// padded to 3 and the Stan_Get counter in 10 digits. Store 12, terminal 7 and counter 42
        /// give 9, that digit, 00012, 007 and 0000000042. PadLeft never shortens, so longer store
        /// or terminal values lengthen the number.
        /// </summary>
        public static string Local_Get_Token(HashtableFIPay req_hash, string data, CSM_tran_type_Enum trantype)
        {
            string stan_path = "";
            long lStan = Stan_Mini.Stan_Get("LCSMSTAN", 10000000000L, 10, ref stan_path);
            string gettoken_stan = "9" + (DateTime.Now.Year % 10)
                                + req_hash.GetString(FIPAY_ENUM.IxStoreNumber).PadLeft(5, '0')
                                + req_hash.GetString(FIPAY_ENUM.IxTerminalNumber).PadLeft(3, '0')
                                + lStan.ToString("D10");

            string enc_acct = BaseRout.RTS_EnCryptAcct(req_hash.GetString(FIPAY_ENUM.IxAccount));

            lock (local_token_assigned)
            {
                string orig_account = req_hash.GetString(FIPAY_ENUM.IxAccount);
                string orig_swipe = req_hash.GetString(FIPAY_ENUM.IxSwipe);

                // The encrypted account and a null swipe sit in the caller's hashtable only long
                // enough to serialize it. The originals are then put back, so the caller gets its
                // values unchanged while the saved entry keeps the encrypted account.
                req_hash[FIPAY_ENUM.IxAccount] = enc_acct;
                req_hash[FIPAY_ENUM.IxSwipe] = null;
                local_token_assigned[gettoken_stan] = req_hash.StringKeysValuesXml;
                // The whole table is written to the file for each issued number, inside the lock,
                // so the file already holds the entry when the number is returned.
                local_token_assigned.SaveToDiskXML("local_csm_saf.cfg");

                req_hash[FIPAY_ENUM.IxAccount] = orig_account;
                req_hash[FIPAY_ENUM.IxSwipe] = orig_swipe;
            }

            return gettoken_stan;
        }

        private static string CSM_Local_Init_Send_SAF_URL = "";
        /// <summary>
        /// Stores the URL in a shared static that the thread reads on each pass, then starts the
        /// thread. A second call would start another thread and switch both threads to the new URL.
        /// </summary>
        public static void CSM_Local_Init_Send_SAF(string url)
        {
            CSM_Local_Init_Send_SAF_URL = url;

            BaseRout.LaunchNewThread("CSM_Local_Init_Send_SAF_thread", CSM_Local_Init_Send_SAF_thread);
        }

        /// <summary>
        /// Loads entries left in local_csm_saf.cfg, then loops forever: it waits about ten seconds,
        /// then sends each pending entry as update_local_getkey with its number in IxPinBlock,
        /// which goes out as StoreToken. One hashtable is reused for every entry.
        /// </summary>
        public static void CSM_Local_Init_Send_SAF_thread()
        {
            lock (local_token_assigned)
            {
                local_token_assigned.GetFromDiskXML("local_csm_saf.cfg");
            }

            HashtableFIPay req_hash = new HashtableFIPay();

            while (true)
            {
                try
                {
                    BaseRout.ProcessMessageAndSleep(10000);

                    if (local_token_assigned.Count > 0)
                    {
                        string strAllKeys = "";

                        // The keys are copied under the lock, so a token added by
                        // Local_Get_Token during this loop waits for the next pass.
                        List<string> pendingKeys;
                        lock (local_token_assigned)
                        {
                            pendingKeys = local_token_assigned.Keys.Cast<string>().ToList();
                        }

                        foreach (string pinblock in pendingKeys)
                        {
                            // The stored XML passes through BaseRout.TDATA_Decode and the account
                            // through RTS_DeCryptAcct before sending.
                            req_hash.StringKeysValuesXml = BaseRout.TDATA_Decode(local_token_assigned.GetString(pinblock));
                            req_hash[FIPAY_ENUM.IxAccount] = BaseRout.RTS_DeCryptAcct(req_hash.GetString(FIPAY_ENUM.IxAccount));
                            req_hash[FIPAY_ENUM.IxPinBlock] = pinblock;

                            string response = process_csm_trans(
                                        CSM_Local_Init_Send_SAF_URL,
                                        req_hash,
                                        "",
                                        CSM_tran_type_Enum.update_local_getkey);

                            // Only a non-empty PayDataResponse counts as delivered. Other entries
                            // stay in the table and are sent again on the next pass.
                            if (response != "")
                                strAllKeys += pinblock + ",";
                        }

                        // Removal and save happen together under the lock. An exception earlier in
                        // the pass skips them, so entries already sent in that pass are sent again
                        // later.
                        if (strAllKeys != "")
                        {
                            string[] tokens = strAllKeys.TrimEnd(',').Split(',');

                            lock (local_token_assigned)
                            {
                                foreach (string token in tokens)
                                    local_token_assigned.Remove(token);

                                local_token_assigned.SaveToDiskXML("local_csm_saf.cfg");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    BaseRout.LogException(ex, "CSM_Local_Init_Send_SAF");
                }
            }
        }
    }
}
