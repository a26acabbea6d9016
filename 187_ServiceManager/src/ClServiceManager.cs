/*
 * Turns four kinds of device or host messages into typed objects: a JSON-like key/value payload
 * into JSONPARAMS, an XVER version reply into ClXVERResponse, a positional 07 device-info reply
 * into ClING07Response, and an '&'/'=' host request into CCTREQUESTDATA. Each public method starts
 * from an empty result, fills only the fields it recognises, and logs and swallows any exception,
 * so a caller always gets an object back, possibly half filled. The methods keep no instance state
 * and need no call order. The static logger is shared, and ParseIng07Response can also write
 * GlobalVar.CCTMACAddress.
 */
using AESDK.AES;
using System;
using System.Text.RegularExpressions;
using ServiceManager.UtilityManager;

namespace ServiceManager
{
    public class ClServiceManager
    {
        /// <summary>
        /// The logger is named after the declaring type found through reflection, so this line
        /// works unchanged if it is copied into another class.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region Parsing File Receive
        /// <summary>
        /// Matches each key against a fixed list of dotted codes and stores its value as a trimmed
        /// string, with no type conversion. Unknown keys are ignored. A repeated key overwrites the
        /// earlier value, so the last one wins.
        /// </summary>
        public JSONPARAMS ParseJsonResponse(string strResponse)
        {
            JSONPARAMS PARAMS = new JSONPARAMS();

            try
            {
                // Only the part that GlobalVar.Between returns for the "STX" and "ETX" markers is
                // parsed. Text outside them is looked at only for the encryption flag check below.
                string TCPVC_JSON = GlobalVar.Between(strResponse, "STX", "ETX");

                string actView1 = TCPVC_JSON;

                // The flag is searched in the whole response, not in the extracted part, and only
                // in this exact spelling with no spaces. A payload with flag "03" is used as it
                // stands, and any other payload is passed through UtilsMethods.HexToString first.
                // A response written as "encryptionFlag": "03", with a space, takes the hex path.
                if (!strResponse.Contains("\"encryptionFlag\":\"03\""))
                {
                    actView1 = UtilsMethods.HexToString(TCPVC_JSON);
                }

                // Dropping every backslash turns escaped quotes into plain quotes, which the split
                // below then removes. A backslash that is part of a value, such as in a host path,
                // is lost as well.
                actView1 = actView1.Replace("\\", string.Empty);

                //using string operation remove "{" and "}" and convert to key:value pair
                //use Split to remove "{" and "}"
                //use Split to key/value pair
                //Remove double quotes using ""
                //use switch case to give values of key
                string[] TCPVC_JSONRESPONSES = actView1.Replace("{", string.Empty).Replace("}", string.Empty).Trim().Split(',');
                // Worked example: the entry "1.1":"12345" loses its quotes and becomes 1.1:12345.
                // That splits into ["1.1", "12345"], so MERCHANT_ID is set to "12345".
                foreach (string strSplitResponse in TCPVC_JSONRESPONSES)
                {
                    // The payload is taken apart by hand rather than by a JSON reader. Braces are
                    // dropped, entries are split on ',' and keys from values on the first ':'. A
                    // value that holds ':' is kept whole. A value that holds ',' is split across
                    // two entries.
                    string[] arr = strSplitResponse.Trim().Replace("\"", string.Empty).Split(new char[] { ':' }, 2);

                    // Keys are compared case-sensitively after trimming. An entry with no ':'
                    // yields a one-element array. If its text matches a listed key, reading arr[1]
                    // throws, and the catch below then ends parsing of all remaining entries.
                    switch (Convert.ToString(arr[0]).Trim())
                    {
                        case "92.1.5": PARAMS.GALDENO_SECONDARY_PORT = arr[1].Trim(); break;
                        case "92.1.4": PARAMS.GALDENO_PRIMARY_PORT = arr[1].Trim(); break;
                        case "92.1.3": PARAMS.GALDENO_SECONDARY_URL = arr[1].Trim(); break;
                        case "92.1.2": PARAMS.GALDENO_PRIMARY_URL = arr[1].Trim(); break;
                        case "72.2": PARAMS.RESPONSE_CODE = arr[1].Trim(); break;
                        case "72.6": PARAMS.RESPONSE_TEXT = arr[1].Trim(); break;
                        case "1.1": PARAMS.MERCHANT_ID = arr[1].Trim(); break;
                        case "1.2": PARAMS.STORE_ID = arr[1].Trim(); break;
                        case "1.3": PARAMS.TERMINAL_ID = arr[1].Trim(); break;
                        case "1.4": PARAMS.ZIP_CODE = arr[1].Trim(); break;
                        case "2.1": PARAMS.SERIAL_NUMBER = arr[1].Trim(); break;
                        case "2.2": PARAMS.MACADDRESS = arr[1].Trim(); break;
                        case "71.3.8": PARAMS.HOST_PATH = arr[1].Trim(); break;
                        case "71.3.6": PARAMS.HOST_IP = arr[1].Trim(); break;
                        case "71.3.10": PARAMS.HOST_USERNAME = arr[1].Trim(); break;
                        case "71.3.11": PARAMS.HOST_PASSWORD = arr[1].Trim(); break;
                        case "71.3.7": PARAMS.PORT_NUMBER = arr[1].Trim(); break;
                        case "71.3.5": PARAMS.FILE_NAME = arr[1].Trim(); break;
                        case "92.6.1": PARAMS.ALLOW_SNF = arr[1].Trim(); break;
                        case "92.6.3": PARAMS.SNF_TRANSACTION_LIMIT = arr[1].Trim(); break;
                        case "92.6.6": PARAMS.SNF_BATCH_LIMIT = arr[1].Trim(); break;
                        case "92.9.5": PARAMS.SOURCEPORT = arr[1].Trim(); break;
                        case "3.7": PARAMS.OSVERSION = arr[1].Trim(); break;
                        case "3.4": PARAMS.LanguageIndicator = arr[1].Trim(); break;
                        case "3.5": PARAMS.CURRENTAPPLICATIONVERSION = arr[1].Trim(); break;
                        case "92.9.1": PARAMS.SM_ALLOWED = arr[1].Trim(); break;
                        case "71.3.2": PARAMS.DownloadDate = arr[1].Trim(); break;
                        case "71.3.3": PARAMS.DownloadTime = arr[1].Trim(); break;
                        case "92.9.3": PARAMS.SMPrimaryURL = arr[1].Trim(); break;
                        case "75.4": PARAMS.AES_KEY = arr[1].Trim(); break;
                        case "75.5": PARAMS.RSA_KEY = arr[1].Trim(); break;

                        // Transaction-level fields, stored the same way as the configuration
                        // fields above.
                        case "4.1": PARAMS.TRANSTYPE = arr[1].Trim(); break;
                        case "4.5": PARAMS.TRANSAMOUNT = arr[1].Trim(); break;
                        case "4.11": PARAMS.TRANSTOTALAMOUNT = arr[1].Trim(); break;
                        case "4.24": PARAMS.OFFLINETICKETNO = arr[1].Trim(); break;
                        case "4.15": PARAMS.CARDHOLDERIDCODE = arr[1].Trim(); break;
                        case "4.23": PARAMS.REVERSALIDENTIFIER = arr[1].Trim(); break;
                        case "4.39": PARAMS.REVERSALREASON = arr[1].Trim(); break;
                        case "4.2": PARAMS.TRANSSEQUENCENUMBER = arr[1].Trim(); break;
                        case "4.29": PARAMS.OL_GALDENOTICKETNO = arr[1].Trim(); break;
                        case "4.30": PARAMS.OF_GALDENOTICKETNO = arr[1].Trim(); break;
                        case "92.22.17": PARAMS.IS_ADE_AVAILABLE = arr[1].Trim(); break;
                        case "92.22.12": PARAMS.AUTH_TIMEOUT = arr[1].Trim(); break;

                        case "4.20": PARAMS.CURRENCYCODE = arr[1].Trim(); break;
                        case "91.1.5": PARAMS.EventType = arr[1].Trim(); break;
                        case "71.2": PARAMS.AutoDownloadFlag = arr[1].Trim(); break;
                        case "71.3.20": PARAMS.JobId = arr[1].Trim(); break;
                    }
                }
            }
            catch (Exception ex)
            {
                // By the time this runs, PARAMS already holds every field set before the failure,
                // and it is still returned below.
                log.Error(GlobalVar.gThreadNo(1) + "Exception in ParseJSONReponse =>>" + ex.Message);
            }
            return PARAMS;
        }



        /// <summary>
        /// Expects text markers "&lt;STX&gt;" and "&lt;ETX&gt;" and a "XVER&lt;FS&gt;" prefix. The
        /// fields themselves are separated by the real 0x1C character and written as NAME=value.
        /// </summary>
        public ClXVERResponse ParseXVERResponse(string strResponse)
        {
            ClXVERResponse objM900Reponse = new ClXVERResponse();
            try
            {
                // The last character is always cut off before anything else. An empty string gives
                // a length of -1 here, which throws and returns an empty object.
                strResponse = strResponse.Substring(0, strResponse.Length - 1);
                strResponse = strResponse.Replace("<STX>", string.Empty);
                strResponse = strResponse.Replace("<ETX>", string.Empty);
                strResponse = strResponse.Replace("XVER<FS>", string.Empty);

                string[] arrVersoinDetail = strResponse.Split('\x1C');
                foreach (string arrPramDetail in arrVersoinDetail)
                {
                    // Splitting on every '=' means that a value containing '=' keeps only its text
                    // up to the second '='. Entries without '=' are skipped.
                    string[] arrParam = arrPramDetail.Split('=');
                    if (arrParam.Length > 1)
                    {
                        switch (Convert.ToString(arrParam[0]))
                        {
                            case "APP": objM900Reponse.APP = Convert.ToString(arrParam[1]); break;
                            case "OS":
                                objM900Reponse.OS = Convert.ToString(arrParam[1]);

                                //MPOS-V-3.01.001003.FOG-RFS-38-RDD
                                string[] strOSArr = objM900Reponse.OS.Split('/');
                                // Only an OS value with exactly three '/' parts is reduced to its
                                // middle part with "RFS" removed. For example, "X/1.2RFS3/Y"
                                // becomes "1.23", while other shapes are kept whole.
                                if (strOSArr.Length == 3)
                                {
                                    string strOSVer = strOSArr[1].ToString();
                                    strOSVer = strOSVer.Replace("RFS", string.Empty);
                                    objM900Reponse.OS = strOSVer;
                                }
                                break;
                            case "PACKAGES": objM900Reponse.PACKAGES = Convert.ToString(arrParam[1]); break;
                            case "GUIMGR": objM900Reponse.GUIMGR = Convert.ToString(arrParam[1]); break;
                            case "UNITID":
                                objM900Reponse.UNITID = Convert.ToString(arrParam[1]);
                                string[] arrUnitID = objM900Reponse.UNITID.Split('/');
                                //arrUnitID  = 11-21-1/02079051/R01-00
                                if (arrUnitID.Length == 2)
                                {
                                    string strUnitId = arrUnitID[0].ToString();
                                    objM900Reponse.UNITID = strUnitId.Replace("-", string.Empty);
                                }
                                break;
                            case "MODEL": objM900Reponse.MODEL = Convert.ToString(arrParam[1]); break;
                            case "CLOCK": objM900Reponse.CLOCK = Convert.ToString(arrParam[1]); break;
                            case "RFIDFW": objM900Reponse.RFIDFW = Convert.ToString(arrParam[1]); break;
                            case "RFIDLIB": objM900Reponse.RFIDLIB = Convert.ToString(arrParam[1]); break;
                        }
                    }
                }
                log.Info(GlobalVar.gThreadNo(1) + "OS=" + objM900Reponse.OS + "");
                // The unit ID is written to the log only in the form returned by
                // UtilsMethods.AESEncryptedText. The other fields are logged as they are.
                log.Info(GlobalVar.gThreadNo(1) + "UNITID=" + UtilsMethods.AESEncryptedText(objM900Reponse.UNITID, "AES_KEY_PLACEHOLDER", null) + "");
                log.Info(GlobalVar.gThreadNo(1) + "RFIDFW=" + objM900Reponse.RFIDFW + "");
                log.Info(GlobalVar.gThreadNo(1) + "MODEL=" + objM900Reponse.MODEL + "");
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in ParseXVERResponse =>>" + ex.Message);
            }

            return objM900Reponse;
        }

        /// <summary>
        /// 07.<1C>RESMANUFACTURE<1C>RESDEVICE<1C>RESUNITSERIALNUMBER<1C>RESRAMSIZE<1C>RESFLASHSIZE<1C>RESDIGITIZERVERSION<1C>RESSECURITYMODULEVERSION<1C>RESOSVERSION<1C>RESAPPLICATIONVERSION<1C>RESEFTLVERSION\
        /// <1C>RESEFTPVERSION<1C>RESMANUFACTURINGSERIALNUMBER<1C>RESEMVDCKERNELTYPE<1C>RESEMVENGINEKERNELTYPE<1C>RESCLESSDISCOVERKERNELTYPE<1C>RESCLESSEXPRESSPAYV3KERNELTYPE<1C>RESCLESS|
        /// EXPRESSPAYV2KERNELTYPE<1C>RESCLESSPAYPASSV3KERNELTYPE<1C>RESCLESSPAYPASSV3APPTYPE<1C>RESCLESSVISAPAYWAVEKERNELTYPE<1C>RESCLESSINTERACKERNELTYPE<03>(.....)
        /// </summary>
        /// <param name="strResponse"></param>
        /// <returns></returns>
        public ClING07Response ParseIng07Response(string strResponse)
        {
            // Fields are positional: after cleanup, element i of the 0x1C split goes to the i-th
            // field listed in the summary. A short reply fills only the leading fields and leaves
            // the rest unset.
            ClING07Response objING07Response = new ClING07Response();
            try
            {
                // Everything from the first 0x03 onward is discarded. If the reply has no 0x03,
                // IndexOf returns -1, Substring throws, and the caught exception returns an empty
                // object.
                strResponse = strResponse.Substring(0, strResponse.IndexOf('\x03'));
                // The " 07." prefix is removed only with its leading space. 0x02 is removed
                // anywhere it appears.
                strResponse = strResponse.Replace(" 07.", string.Empty);
                strResponse = strResponse.Replace('\x02'.ToString(), string.Empty);
                strResponse = strResponse.Replace('\x03'.ToString(), string.Empty);

                string[] arrING07Detail = strResponse.Split('\x1C');

                log.Info(ThreadNo(1) + "ParseIng07Response - Total Length=>" + arrING07Detail.Length);
                if (arrING07Detail.Length > 0)
                {
                    if (arrING07Detail.Length >= 1)
                    {
                        objING07Response.RES_MANUFACTURE = Convert.ToString(arrING07Detail[0]);
                        log.Info(ThreadNo(1) + "RES_MANUFACTURE=>" + Convert.ToString(arrING07Detail[0]));
                    }
                    if (arrING07Detail.Length >= 2)
                    {
                        // The device code is mapped to a display name. An unrecognised code leaves
                        // RES_DEVICE empty, while the log line still shows the raw code.
                        objING07Response.RES_DEVICE = GetFullModelName(Convert.ToString(arrING07Detail[1]));
                        log.Info(ThreadNo(1) + "RES_DEVICE=>" + Convert.ToString(arrING07Detail[1]));
                    }
                    if (arrING07Detail.Length >= 3)
                    {
                        objING07Response.RES_UNIT_SERIAL_NUMBER = Convert.ToString(arrING07Detail[2]);
                        log.Info(ThreadNo(1) + "RES_UNIT_SERIAL_NUMBER=>" + Convert.ToString(arrING07Detail[2]));
                    }
                    if (arrING07Detail.Length >= 4)
                    {
                        objING07Response.RES_RAM_SIZE = Convert.ToString(arrING07Detail[3]);
                        log.Info(ThreadNo(1) + "RES_RAM_SIZE=>" + Convert.ToString(arrING07Detail[3]));
                    }
                    if (arrING07Detail.Length >= 5)
                    {
                        objING07Response.RES_FLASH_SIZE = Convert.ToString(arrING07Detail[4]);
                        log.Info(ThreadNo(1) + "RES_FLASH_SIZE=>" + Convert.ToString(arrING07Detail[4]));

                    }
                    if (arrING07Detail.Length >= 6)
                    {
                        objING07Response.RES_DIGITIZER_VERSION = Convert.ToString(arrING07Detail[5]);
                        log.Info(ThreadNo(1) + "RES_DIGITIZER_VERSION=>" + Convert.ToString(arrING07Detail[5]));

                    }
                    if (arrING07Detail.Length >= 7)
                    {
                        objING07Response.RES_SECURITY_MODULE_VERSION = Convert.ToString(arrING07Detail[6]);
                        log.Info(ThreadNo(1) + "RES_SECURITY_MODULE_VERSION=>" + Convert.ToString(arrING07Detail[6]));

                    }
                    if (arrING07Detail.Length >= 8)
                    {
                        objING07Response.RES_OS_VERSION = Convert.ToString(arrING07Detail[7]);
                        // Longer OS version strings are cut to their first 14 characters. For
                        // example, a 20-character value keeps characters 0 to 13.
                        if (objING07Response.RES_OS_VERSION.Length > 14)
                        {
                            objING07Response.RES_OS_VERSION = objING07Response.RES_OS_VERSION.Substring(0, 14);
                        }
                        log.Info(ThreadNo(1) + "RES_OS_VERSION=>" + objING07Response.RES_OS_VERSION);

                    }
                    if (arrING07Detail.Length >= 9)
                    {
                        objING07Response.RES_APPLICATION_VERSION = Convert.ToString(arrING07Detail[8]);
                        log.Info(ThreadNo(1) + "RES_APPLICATION_VERSION=>" + Convert.ToString(arrING07Detail[8]));

                    }
                    if (arrING07Detail.Length >= 10)
                    {
                        objING07Response.RES_EFTL_VERSION = Convert.ToString(arrING07Detail[9]);
                        log.Info(ThreadNo(1) + "RES_EFTL_VERSION=>" + Convert.ToString(arrING07Detail[9]));

                    }
                    if (arrING07Detail.Length >= 11)
                    {
                        objING07Response.RES_EFTP_VERSION = Convert.ToString(arrING07Detail[10]);
                        log.Info(ThreadNo(1) + "RES_EFTP_VERSION=>" + Convert.ToString(arrING07Detail[10]));

                    }
                    if (arrING07Detail.Length >= 12)
                    {
                        // A trimmed value shorter than 9 characters gets exactly one leading "0".
                        // So "12345678" becomes "012345678", but a 7-character value becomes only
                        // 8 characters.
                        if (Convert.ToString(arrING07Detail[13]).Trim().Length < 9)
                            objING07Response.RES_MANUFACTURING_SERIAL_NUMBER = "0" + Convert.ToString(arrING07Detail[13]).Trim();
                        else
                            objING07Response.RES_MANUFACTURING_SERIAL_NUMBER = Convert.ToString(arrING07Detail[13]).Trim();

                        log.Info(ThreadNo(1) + "RES_MANUFACTURING_SERIAL_NUMBER=>" + Convert.ToString(arrING07Detail[13]));

                    }
                    if (arrING07Detail.Length >= 13)
                    {
                        // Unlike most neighbouring fields, this value is trimmed before it is
                        // stored.
                        objING07Response.RES_EMV_DC_KERNEL_TYPE = Convert.ToString(arrING07Detail[12]).Trim();
                        log.Info(ThreadNo(1) + "RES_EMV_DC_KERNEL_TYPE=>0" + Convert.ToString(arrING07Detail[12]));
                    }
                    if (arrING07Detail.Length >= 14)
                    {
                        objING07Response.RES_EMV_ENGINE_KERNEL_TYPE = Convert.ToString(arrING07Detail[13]);
                        log.Info(ThreadNo(1) + "RES_EMV_ENGINE_KERNEL_TYPE=>" + Convert.ToString(arrING07Detail[13]));
                    }
                    if (arrING07Detail.Length >= 15)
                    {
                        objING07Response.RES_CLESS_DISCOVER_KERNEL_TYPE = Convert.ToString(arrING07Detail[14]);
                        log.Info(ThreadNo(1) + "RES_CLESS_DISCOVER_KERNEL_TYPE=>" + Convert.ToString(arrING07Detail[14]));
                    }
                    if (arrING07Detail.Length >= 16)
                    {
                        objING07Response.RES_CLESS_EXPRESSPAY_V3_KERNEL_TYPE = Convert.ToString(arrING07Detail[15]);

                        // This has a side effect on shared state. The global BELTETRA MAC address is
                        // overwritten from field 15 only when the reply text contains "START
                        // INSTALLATION", in any case.
                        if (strResponse.ToUpper().Contains("START INSTALLATION"))
                            GlobalVar.CCTMACAddress = Convert.ToString(arrING07Detail[15]);

                        log.Info(ThreadNo(1) + "RES_CLESS_EXPRESSPAY_V3_KERNEL_TYPE=>" + Convert.ToString(arrING07Detail[15]));

                    }
                    if (arrING07Detail.Length >= 17)
                    {
                        objING07Response.RES_CLESS_EXPRESSPAY_V2_KERNEL_TYPE = Convert.ToString(arrING07Detail[16]);
                        log.Info(ThreadNo(1) + "RES_CLESS_EXPRESSPAY_V2_KERNEL_TYPE=>" + Convert.ToString(arrING07Detail[16]));

                    }
                    if (arrING07Detail.Length >= 18)
                    {
                        objING07Response.RES_CLESS_PAYPASS_V3_KERNEL_TYPE = Convert.ToString(arrING07Detail[17]);
                        log.Info(ThreadNo(1) + "RES_CLESS_PAYPASS_V3_KERNEL_TYPE=>" + Convert.ToString(arrING07Detail[17]));

                    }
                    if (arrING07Detail.Length >= 19)
                    {
                        objING07Response.RES_CLESS_PAYPASS_V3_APP_TYPE = Convert.ToString(arrING07Detail[18]);
                        log.Info(ThreadNo(1) + "RES_CLESS_PAYPASS_V3_APP_TYPE=>" + Convert.ToString(arrING07Detail[18]));

                    }

                    if (arrING07Detail.Length >= 20)
                    {
                        objING07Response.RES_CLESS_VISA_PAYWAVE_KERNEL_TYPE = Convert.ToString(arrING07Detail[19]);
                        log.Info(ThreadNo(1) + "RES_CLESS_VISA_PAYWAVE_KERNEL_TYPE=>" + Convert.ToString(arrING07Detail[19]));
                    }

                    if (arrING07Detail.Length >= 21)
                    {
                        objING07Response.RES_CLESS_INTERAC_KERNEL_TYPE = Convert.ToString(arrING07Detail[20]);
                        log.Info(ThreadNo(1) + "RES_CLESS_INTERAC_KERNEL_TYPE=>" + Convert.ToString(arrING07Detail[20]));
                    }
                }

                // The same partly or fully filled object is returned on both the normal path and
                // the exception path.
                return objING07Response;
            }
            catch (Exception ex)
            {
                log.Error(ThreadNo(1) + "[ParseIng07Response] Exception : " + ex.Message);
                return objING07Response;
            }
        }


        /// <summary>
        /// This function returns the full model name of the terminal based on the model number
        /// </summary>
        /// <param name="modelName">model number for eg - "M3500"</param>
        /// <returns>Full model name for the corresponding model number - "Move3500"</returns>
        private string GetFullModelName(string modelName)
        {
            string strRetModelName = string.Empty;

            try
            {
                // Upper-casing first makes the match case-insensitive. For example, "m3500"
                // becomes "M3500" and maps to "Move3500".
                modelName = modelName.ToUpper();

                switch (modelName)
                {
                    // The ISC, IPP, IWL and ISMP codes are returned as their upper-cased input.
                    // The Lane, Move, Desk and Link codes are expanded to longer names.
                    case "ISC250":
                        strRetModelName = modelName;
                        break;
                    case "IPP320":
                        strRetModelName = modelName;
                        break;
                    case "IPP350":
                        strRetModelName = modelName;
                        break;
                    case "ISC480":
                        strRetModelName = modelName;
                        break;
                    case "IWL220":
                        strRetModelName = modelName;
                        break;
                    case "IWL250":

                        strRetModelName = modelName;
                        break;
                    case "L3000":
                        strRetModelName = "Lane3000";
                        break;
                    case "L5000":
                        strRetModelName = "Lane5000";
                        break;
                    case "L7000":
                        strRetModelName = "Lane7000";
                        break;
                    case "L8000":
                        strRetModelName = "Lane8000";
                        break;
                    case "M5000":
                        strRetModelName = "Move5000";
                        break;
                    case "LINK2500":
                        strRetModelName = "Link 2500";
                        break;
                    case "M2500":
                        strRetModelName = "Move2500";
                        break;
                    case "M3500":
                        strRetModelName = "Move3500";
                        break;
                    case "D5000":
                        strRetModelName = "Desk5000";
                        break;
                    case "D3000":
                        strRetModelName = "Desk3000";
                        break;
                    case "ISMP3":
                        strRetModelName = modelName;
                        break;
                    case "ISMP4":
                        strRetModelName = modelName;
                        break;
                    // Any other code, including an empty one, maps to an empty string and is
                    // logged as invalid.
                    default:
                        strRetModelName = string.Empty;
                        log.Info(ThreadNo(1) + "Invalid model name received in 07 command response : " + modelName);
                        break;
                }

                return strRetModelName;
            }
            catch (Exception ex)
            {
                log.Error(ThreadNo(1) + "[GetFullModelName] Exception : " + ex.Message);
                log.Error(ThreadNo(1) + "[GetFullModelName] StackTrace : " + ex.StackTrace);

                return strRetModelName;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="strHostRequest">
        /// 
        /// Sample Data=>
        /// 
        /// TXNTYPE=BELTETRAPush&DATETIME=20160725210846&ENCFLAG=03&TXNDETAILS=@#f#7eAbs,-A#3egX9#a#88#be|#5d#fa}PQ#2b#87_#28KA#bc#e2#9e#c2Nt#ea#b3[Ru5#81#91#a2#2bNyPc#b9^8#40#fd#3fib#87_+ze#ac#82#eaQ#f3o9v#7eM$!p$Fb#c3w#f7#d4K#b5O#_#ba#e9#HA8#93#acb[##2f{U%e_#2b^#98C#8c*#a1#60#e7z#d2#be#40@3#a7M#7c22v5#b7#9b#8e#98X#9e}C#7a9#8b#bd#d9O#bc#c9EBk~#d8r#9f@#d7#c5t$zZ</x$vo#c3p#96e#8bz7x#5e#3bZ#2bkY#3dHMc#b9#bf#b6#86E#94#dfG#5dfs#b8L#94#9b#d7#c4#cc#a3#_#bf_Yy#d7v#bb<#b1#ce#92u#c6#7b#e3#5eNN#abPZF#60$fy#bcFx#8fE#b5#89#_#c6Y#a8#c3m}F/k#95p#fc*Z#95g#ec#bf#d9#cf#baKB5~#5e$#d5#bf#8a#f2#60y#d9#b2#fb4#a6#88#60#_`1Oyr&ADDITIONALINFO=ANDPOS-GUEST|SAMPLESTORE|N/A|N/A|3V0pN/A|N/A&SMDATA=ANDPOS_Terminal,SAMPLESTORE,,EN,N/A
        /// 
        /// </param>
        public CCTREQUESTDATA ParseBELTETRARequest(string strHostRequest, int ClientNo)
        {
            CCTREQUESTDATA objBELTETRARequest = new CCTREQUESTDATA();
            try
            {
                // '&' and '=' are rewritten to '<' and '>' and then used as the separators. As a
                // result, a value keeps only its text up to the first '&', '=', '<' or '>' it
                // contains. For example, "TXNTYPE=A&ENCFLAG=03" becomes "TXNTYPE>A<ENCFLAG>03",
                // which splits into TXNTYPE "A" and ENCFLAG "03".
                strHostRequest = strHostRequest.Replace('&', '<');
                strHostRequest = strHostRequest.Replace('=', '>');

                // The pattern "<" has no regex special meaning, so this split behaves like a plain
                // split on '<'.
                string[] arrRequestParams = Regex.Split(strHostRequest.ToString(), "<");

                foreach (string strParams in arrRequestParams)
                {
                    string[] arrValues = strParams.Split('>');
                    if (arrValues.Length > 1)
                    {
                        // Key names are upper-cased and trimmed before matching, so they are
                        // case-insensitive. Values are stored without trimming. A repeated key
                        // overwrites the earlier value.
                        switch (arrValues[0].ToUpper().Trim())
                        {
                            case "TXNTYPE": objBELTETRARequest.TXNTYPE = arrValues[1]; break;
                            case "DATETIME": objBELTETRARequest.DATETIME = arrValues[1]; break;
                            case "ENCFLAG": objBELTETRARequest.ENCFLAG = arrValues[1]; break;
                            case "TXNDETAILS": objBELTETRARequest.TXNDETAILS = arrValues[1]; break;
                            case "ADDITIONALINFO": objBELTETRARequest.ADDITIONALINFO = arrValues[1]; break;
                            case "SMDATA": objBELTETRARequest.SMDATA = arrValues[1]; break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // ClientNo is used only to build the log prefix.
                log.Error(ThreadNo(ClientNo) + "Exception in GetPacketTypeName =>>" + ex.Message);
            }

            return objBELTETRARequest;
        }

        /// <summary>
        /// Turns a 1-based number into a zero-padded, 0-based log prefix. For example, 1 gives
        /// "00000 - " and 12 gives "00011 - ". An input of 0 becomes -1 and gives "-00001 - ".
        /// </summary>
        private string ThreadNo(int intThread)
        {
            intThread = intThread - 1;
            return intThread.ToString("00000") + " - ";
        }
        #endregion

    }
}
