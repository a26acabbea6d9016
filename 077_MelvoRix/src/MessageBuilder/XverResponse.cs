/*
 * Turns device version-information replies into objects, one parser per reply format. A JSON
 * device-details reply is deserialized directly; a text reply of KEY=VALUE fields separated by
 * 0x1C is matched by key; and the Sybeno 07 reply, also 0x1C-separated, is read by position, with
 * its model code turned into a display name by GetFullModelName. Each parser catches and logs its
 * own exceptions: the JSON parser then returns null, while the two text parsers return whatever
 * fields were filled before the failure and never null.
 */
using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using UtilityManager;

namespace MelvoRix.MessageBuilder
{
    public static class XverResponse
    {
        #region ATTRIBUTES
        /// <summary>
        /// One logger for the class, named after the declaring type; each message is prefixed with
        /// the current thread id.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        #region INNER CLASSES
        
        /// <summary>
        /// Filled by ParseMxXverResponse from the KEY=VALUE reply; a property stays null when its
        /// key is absent, and OS, UnitId and ADKVersion may hold a trimmed form of the raw value.
        /// </summary>
        public class MxXverResponse
        {
            public string App { get; set; }

            public string OS { get; set; }

            public string Packages { get; set; }

            public string Guimgr { get; set; }

            public string UnitId { get; set; }

            public string Model { get; set; }

            public string Clock { get; set; }

            public string Rfidfw { get; set; }

            public string Rfidlib { get; set; }

            public string ADKVersion { get; set; }

        }

        /// <summary>
        /// Fields of the Sybeno 07 reply, kept in the order they are split out of the message.
        /// </summary>
        public class IngXverResponse
        {
            /// <summary>
            /// Positions 0 to 10 of the split 07 reply map to these properties in declaration
            /// order, starting here at position 0.
            /// </summary>
            public string Manufacture { get; set; }
            
            /// <summary>
            /// Holds the display name from GetFullModelName, not the raw code, and is empty for an
            /// unrecognized model.
            /// </summary>
            public string Device { get; set; }

            public string UnitSerialNumber { get; set; }

            public string RamSize { get; set; }

            public string FlashSize { get; set; }

            public string DigitizerVersion { get; set; }

            public string SecurityModuleVersion { get; set; }

            /// <summary>
            /// Cut by the parser to at most 14 characters.
            /// </summary>
            public string OsVersion { get; set; }

            public string ApplicationVersion { get; set; }

            public string EftlVersion { get; set; }

            public string EftpVersion { get; set; }

            //New response was received with Sybeno Telium Tetra X07
            //The below parameters were additionally sent

            public string ManufacturingSerialNumber { get; set; }

            /// <summary>
            /// Positions 12 to 20 of the split reply fill this property and those after it, one
            /// position each, and are set only when the reply is long enough to reach them.
            /// </summary>
            public string EmvDcKernelType { get; set; }

            public string EmvEngineKernelType { get; set; }

            public string ClessDiscoverKernelType { get; set; }

            public string ClessExpresspayV3KernelType { get; set; }

            public string ClessExpresspayV2KernelType { get; set; }

            public string ClessPaypassV3KernelType { get; set; }

            public string ClessPaypassV3AppType { get; set; }

            public string ClessVisaPaywaveKernelType { get; set; }

            public string ClessInteracKernelType { get; set; }
        }

        #region JSON REQUEST

        #region JSON RESPONSE

        /// <summary>
        /// Shape of the JSON device-details reply; ADE and DUKPT are carried through to the caller
        /// but not logged by the parser.
        /// </summary>
        public class GetDeviceDetailsResponse
        {
            public string OS { get; set; }

            public string Model { get; set; }

            public string Serial { get; set; }

            public string AdkVersion { get; set; }

            public string ADE { get; set; }

            public string DUKPT { get; set; }
        }

        /// <summary>
        /// Root wrapper the JSON must match; without its GetDeviceDetailsResponse member the parser
        /// fails and returns null.
        /// </summary>
        public class GetDeviceDetailsJsonResponse
        {
            public GetDeviceDetailsResponse GetDeviceDetailsResponse { get; set; }
        }

        #endregion
        #endregion 
        #endregion

        #region PUBLIC METHODS

        #region For All Devices
            /// <summary>
            /// Returns the inner object as deserialized, or null on any exception, including input
            /// that yields no inner object, since the first log line dereferences it.
            /// </summary>
            public static GetDeviceDetailsResponse ParseGetDeviceDetailsResponse(string strResponse)
            {
                GetDeviceDetailsJsonResponse resp;
                GetDeviceDetailsResponse obj;
                try
                {
                    resp = JsonConvert.DeserializeObject<GetDeviceDetailsJsonResponse>(strResponse);
                    Log.Info(AesdkMethod.GetThreadID() + "OS=" + resp.GetDeviceDetailsResponse.OS);
                    // The serial number is logged only after passing through GetEncryptedData,
                    // unlike the other fields, which are logged as received.
                    Log.Info(AesdkMethod.GetThreadID() + "UNITID=" + UtilityManager.SecurityManager.EncryptionManager.GetEncryptedData(1, "02", string.Empty, resp.GetDeviceDetailsResponse.Serial, string.Empty, string.Empty));
                    Log.Info(AesdkMethod.GetThreadID() + "MODEL=" + resp.GetDeviceDetailsResponse.Model);
                    Log.Info(AesdkMethod.GetThreadID() + "ADK Version=" + resp.GetDeviceDetailsResponse.AdkVersion);
                    
                    obj = resp.GetDeviceDetailsResponse;
                }
                catch (Exception ex)
                {
                    Log.Error(AesdkMethod.GetThreadID() + "Error in ParseGetDeviceDetailsResponse: " + ex.Message);
                    obj = null;
                }

                return obj;
            }

            /// <summary>
            /// The returned object is never null; a failure at any step keeps the properties set so
            /// far, and an empty or null input fails at the very first cleaning step, giving an
            /// object with every property null.
            /// </summary>
            public static MxXverResponse ParseMxXverResponse(string strResponse)
            {
                MxXverResponse mxXverResp = new MxXverResponse();

                try
                {
                    #region RESPONSE CLEANING
                        //1. Remove End-of-Text charactor
                        strResponse = strResponse.Substring(0, strResponse.Length - 1);

                        //2. Remove ASCII code starting of text ; STX;
                        strResponse = strResponse.Replace("<STX>", string.Empty);

                        //3. Remove End-of-Text charactor; ETX
                        strResponse = strResponse.Replace("<ETX>", string.Empty);

                        //4. Remove XVER<FS>
                        strResponse = strResponse.Replace("XVER<FS>", string.Empty);
                    #endregion

                    //5. Parse response split by "0x1C" character
                    string[] _temparray = strResponse.Split(new Char[] { (char)0x001C });

                    //6. start parsing the response
                    foreach (string line in _temparray)
                    {
                        // Only the text between the first and second '=' becomes the value, so
                        // "PACKAGES=a=b" yields "a"; lines without '=' are skipped, keys must
                        // match exactly in upper case, unknown keys are ignored, and a repeated
                        // key overwrites the earlier value.
                        string[] temparray = line.Split(new Char[] { '=' });
                        if (temparray.Length > 1)
                        {
                            switch (Convert.ToString(temparray[0]))
                            {
                                case "APP":
                                    mxXverResp.App = Convert.ToString(temparray[1]);
                                    break;

                                case "OS":
                                    mxXverResp.OS = Convert.ToString(temparray[1]);
                                    if (!string.IsNullOrEmpty(mxXverResp.OS))
                                    {
                                        string[] _tempstr = mxXverResp.OS.Split(new Char[] { '/' });
                                        // When the OS value has exactly three '/' parts, only the
                                        // middle part is kept with "RFS" removed, e.g. "A/RFS12/B"
                                        // becomes "12"; any other shape is kept as received.
                                        if (_tempstr.Length == 3)
                                        {
                                            string RFIS = _tempstr[1].ToString();
                                            RFIS = RFIS.Replace("RFS", "");
                                            mxXverResp.OS = RFIS;
                                        }
                                    }
                                    break;

                                case "PACKAGES":
                                    mxXverResp.Packages = Convert.ToString(temparray[1]);
                                    break;

                                case "GUIMGR":
                                    mxXverResp.Guimgr = Convert.ToString(temparray[1]);
                                    break;

                                case "UNITID":
                                    mxXverResp.UnitId = Convert.ToString(temparray[1]);
                                    if (!string.IsNullOrEmpty(mxXverResp.UnitId))
                                    {
                                        string[] _tempstr = mxXverResp.UnitId.Split(new Char[] { '/' });
                                        // With exactly two '/' parts the unit id becomes the first
                                        // part with its hyphens stripped, e.g. "123-456-789/X"
                                        // becomes "123456789"; otherwise the raw value stays.
                                        if (_tempstr.Length == 2)
                                        {
                                            string tempUnitId = _tempstr[0].ToString();
                                            mxXverResp.UnitId = tempUnitId.Replace("-", "");
                                        }
                                    }
                                    break; 


                                case "MODEL":
                                    mxXverResp.Model = Convert.ToString(temparray[1]);
                                    break;

                                case "CLOCK":
                                    mxXverResp.Clock = Convert.ToString(temparray[1]);
                                    break;

                                case "RFIDFW":
                                    mxXverResp.Rfidfw = Convert.ToString(temparray[1]);
                                    break;

                                case "RFIDLIB":
                                    mxXverResp.Rfidlib = Convert.ToString(temparray[1]);
                                    break;

                                case "ADK":
                                    mxXverResp.ADKVersion = Convert.ToString(temparray[1]);
                                    if (!string.IsNullOrEmpty(mxXverResp.ADKVersion))
                                    {
                                        // Strips every "ADK" and every space, e.g. "ADK 4.1.2"
                                        // becomes "4.1.2".
                                        mxXverResp.ADKVersion = mxXverResp.ADKVersion.Replace("ADK", "").Replace(" ", "");
                                    }
                                    break;
                                }
                        }
                    }

                    // Fallback when no usable ADK field was found: the cleaned reply is searched
                    // as a whole, so the marker may sit inside any field such as the package list,
                    // and the text Between returns up to the next ';' is used.
                    if (string.IsNullOrEmpty(mxXverResp.ADKVersion) && strResponse.Contains("slp-sys-all:ADK-"))
                    {
                        mxXverResp.ADKVersion = AesdkMethod.Between(strResponse, "slp-sys-all:ADK-", ";");
                    }

                    // Logging runs after parsing; a field absent from the reply is still null here
                    // and appears empty in the concatenated line.
                    Log.Info(AesdkMethod.GetThreadID() + "OS=" + mxXverResp.OS);
                    Log.Info(AesdkMethod.GetThreadID() + "UNITID=" + mxXverResp.UnitId);
                    Log.Info(AesdkMethod.GetThreadID() + "RFIDFW=" + mxXverResp.Rfidfw);
                    Log.Info(AesdkMethod.GetThreadID() + "MODEL=" + mxXverResp.Model);
                    Log.Info(AesdkMethod.GetThreadID() + "ADK Version=" + mxXverResp.ADKVersion);
                }
                catch (Exception ex)
                {
                    Log.Error(AesdkMethod.GetThreadID() + "Error in ParseMxXverResponse: " + ex.Message);
                }

                return mxXverResp;
            }        
        #endregion      

            #region For Sybeno Device

            /// <summary>
            /// Fields are taken by position rather than by key, so a reply with fewer fields leaves
            /// the later properties null; the same object is returned from both the normal and the
            /// exception path.
            /// </summary>
            public static IngXverResponse ParseIngXverResponse(string strResponse)
            {
                IngXverResponse ingXverResponse = new IngXverResponse();
                try
                {
                    #region RESPONSE CLEANING
                    // Everything from the first 0x03 on is dropped; a reply with no 0x03 makes
                    // IndexOf return -1, the Substring throw, and an all-null object come back.
                    strResponse = strResponse.Substring(0, strResponse.IndexOf((char)0x03));

                    // Removes the leading ACK, STX and "07." prefix only as one sequence, so the
                    // first field starts at Manufacture; a reply whose prefix differs keeps that
                    // text attached to the first field.
                    strResponse = strResponse.Replace("\u0006\u000207.", string.Empty);
                    // Removes any STX left elsewhere, such as one not followed by the 07 prefix.
                    strResponse = strResponse.Replace((char)0x02 + "", "");
                    strResponse = strResponse.Replace((char)0x03 + "", "");
                    #endregion

                    //Split by field separator "0x1C" character
                    string[] tempstr = strResponse.Split(new Char[] { (char)0x001c });
                    // Logs the field count, which shows how many positional fields the reply could
                    // fill.
                    Log.Info(AesdkMethod.GetThreadID() + "ParseIng07Response - Total Length=>" + tempstr.Length);

                    if (tempstr.Length > 0)
                    {
                        if (tempstr.Length >= 1)
                        {
                            ingXverResponse.Manufacture = Convert.ToString(tempstr[0]);
                            Log.Info(AesdkMethod.GetThreadID() + "MANUFACTURE=>" + Convert.ToString(tempstr[0]));
                        }

                        if (tempstr.Length >= 2)
                        {
                            // The stored Device is the mapped display name while the log shows the
                            // raw code, so an unknown model logs its code but stores an empty
                            // string.
                            ingXverResponse.Device = GetFullModelName(Convert.ToString(tempstr[1]));
                            Log.Info(AesdkMethod.GetThreadID() + "DEVICE=>" + Convert.ToString(tempstr[1]));
                        }

                        if (tempstr.Length >= 3)
                        {
                            ingXverResponse.UnitSerialNumber = Convert.ToString(tempstr[2]);
                            Log.Info(AesdkMethod.GetThreadID() + "UNIT_SERIAL_NUMBER=>" + Convert.ToString(tempstr[2]));
                        }

                        if (tempstr.Length >= 4)
                        {
                            ingXverResponse.RamSize = Convert.ToString(tempstr[3]);
                            Log.Info(AesdkMethod.GetThreadID() + "RAM_SIZE=>" + Convert.ToString(tempstr[3]));
                        }

                        if (tempstr.Length >= 5)
                        {
                            ingXverResponse.FlashSize = Convert.ToString(tempstr[4]);
                            Log.Info(AesdkMethod.GetThreadID() + "FLASH_SIZE=>" + Convert.ToString(tempstr[4]));
                        }

                        if (tempstr.Length >= 6)
                        {
                            ingXverResponse.DigitizerVersion = Convert.ToString(tempstr[5]);
                            Log.Info(AesdkMethod.GetThreadID() + "DIGITIZER_VERSION=>" + Convert.ToString(tempstr[5]));
                        }

                        if (tempstr.Length >= 7)
                        {
                            ingXverResponse.SecurityModuleVersion = Convert.ToString(tempstr[6]);
                            Log.Info(AesdkMethod.GetThreadID() + "SECURITY_MODULE_VERSION=>" + Convert.ToString(tempstr[6]));
                        }
                            

                        if (tempstr.Length >= 8)
                        {
                            ingXverResponse.OsVersion = Convert.ToString(tempstr[7]);
                            // Values longer than 14 characters are cut to their first 14; shorter
                            // ones are kept whole.
                            if (ingXverResponse.OsVersion.Length > 14)
                            {
                                ingXverResponse.OsVersion = ingXverResponse.OsVersion.Substring(0, 14);
                            }
                            Log.Info(AesdkMethod.GetThreadID() + "OS_VERSION=>" + ingXverResponse.OsVersion);
                        }

                        if (tempstr.Length >= 9)
                        {
                            ingXverResponse.ApplicationVersion = Convert.ToString(tempstr[8]);
                            Log.Info(AesdkMethod.GetThreadID() + "APPLICATION_VERSION=>" + Convert.ToString(tempstr[8]));
                        }

                        if (tempstr.Length >= 10)
                        {
                            ingXverResponse.EftlVersion = Convert.ToString(tempstr[9]);
                            Log.Info(AesdkMethod.GetThreadID() + "ParseIng07Response - EFTL_VERSION=>" + Convert.ToString(tempstr[9]));
                        }

                        if (tempstr.Length >= 11)
                        {
                            ingXverResponse.EftpVersion = Convert.ToString(tempstr[10]);
                            Log.Info(AesdkMethod.GetThreadID() + "EFTP_VERSION=>" + Convert.ToString(tempstr[10]));
                        }

                        if (tempstr.Length >= 12)
                        {
                            ingXverResponse.ManufacturingSerialNumber = "0" + Convert.ToString(tempstr[13]).Trim();
                            Log.Info(AesdkMethod.GetThreadID() + "MANUFACTURING_SERIAL_NUMBER=>" + Convert.ToString(tempstr[13]));
                        }

                        if (tempstr.Length >= 13)
                        {
                            ingXverResponse.EmvDcKernelType = Convert.ToString(tempstr[12]).Trim();
                            Log.Info(AesdkMethod.GetThreadID() + "EMV_DC_KERNEL_TYPE=>" + "0" + Convert.ToString(tempstr[12]));
                        }

                        if (tempstr.Length >= 14)
                        {
                            ingXverResponse.EmvEngineKernelType = Convert.ToString(tempstr[13]);
                            Log.Info(AesdkMethod.GetThreadID() + "EMV_ENGINE_KERNEL_TYPE=>" + Convert.ToString(tempstr[13]));
                        }

                        if (tempstr.Length >= 15)
                        {
                            ingXverResponse.ClessDiscoverKernelType = Convert.ToString(tempstr[14]);
                            Log.Info(AesdkMethod.GetThreadID() + "CLESS_DISCOVER_KERNEL_TYPE=>" + Convert.ToString(tempstr[14]));
                        }

                        if (tempstr.Length >= 16)
                        {
                            ingXverResponse.ClessExpresspayV3KernelType = Convert.ToString(tempstr[15]);
                            Log.Info(AesdkMethod.GetThreadID() + "CLESS_EXPRESSPAY_V3_KERNEL_TYPE=>" + Convert.ToString(tempstr[15]));
                        }

                        if (tempstr.Length >= 17)
                        {
                            ingXverResponse.ClessExpresspayV2KernelType = Convert.ToString(tempstr[16]);
                            Log.Info(AesdkMethod.GetThreadID() + "CLESS_EXPRESSPAY_V2_KERNEL_TYPE=>" + Convert.ToString(tempstr[16]));
                        }

                        if (tempstr.Length >= 18)
                        {
                            ingXverResponse.ClessPaypassV3KernelType = Convert.ToString(tempstr[17]);
                            Log.Info(AesdkMethod.GetThreadID() + "CLESS_PAYPASS_V3_KERNEL_TYPE=>" + Convert.ToString(tempstr[17]));
                        }

                        if (tempstr.Length >= 19)
                        {
                            ingXverResponse.ClessPaypassV3AppType = Convert.ToString(tempstr[18]);
                            Log.Info(AesdkMethod.GetThreadID() + "CLESS_PAYPASS_V3_APP_TYPE=>" + Convert.ToString(tempstr[18]));
                        }

                        if (tempstr.Length >= 20)
                        {
                            ingXverResponse.ClessVisaPaywaveKernelType = Convert.ToString(tempstr[19]);
                            Log.Info(AesdkMethod.GetThreadID() + "CLESS_VISA_PAYWAVE_KERNEL_TYPE=>" + Convert.ToString(tempstr[19]));
                        }

                        if (tempstr.Length >= 21)
                        {
                            ingXverResponse.ClessInteracKernelType = Convert.ToString(tempstr[20]);
                            Log.Info(AesdkMethod.GetThreadID() + "CLESS_INTERAC_KERNEL_TYPE=>" + Convert.ToString(tempstr[20]));
                        }   
                    }

                    return ingXverResponse;
                }
                catch (Exception ex)
                {
                    Log.Error(AesdkMethod.GetThreadID() + "Error in ParseIngXverResponse: " + ex.Message);
                    // Returns the partly filled object, so the caller still gets every field
                    // assigned before the exception.
                    return ingXverResponse;
                }
            }

            /// <summary>
            /// This function will return model full name i.e. Link/2500, Move/3500 etc from 07 command response
            /// </summary>
            /// <param name="modelName"></param>
            /// <returns></returns>
            public static string GetFullModelName(string modelName)
            {
                // Stays empty for an unknown code, and is also what comes back when an exception
                // is thrown.
                string strModelName = string.Empty;
                
                try
                {
                    // Upper-casing first makes matching case-insensitive, e.g. "l3000" and "L3000"
                    // both give "Lane3000"; a null argument throws here and the method returns an
                    // empty string.
                    modelName = modelName.ToUpper();

                    switch (modelName)
                    {
                        case "ISC250":
                            // Codes in this group pass through unchanged apart from the
                            // upper-casing, e.g. "isc250" returns "ISC250".
                            strModelName = modelName;
                            break;
                        case "IPP320":
                            strModelName = modelName;
                            break;
                        case "IPP350":
                            strModelName = modelName;
                            break;
                        case "ISC480":
                            strModelName = modelName;
                            break;
                        case "IWL220":
                            strModelName = modelName;
                            break;
                        case "IWL250":
                            strModelName = modelName;
                            break;
                        // Short codes from here on expand to a longer name, e.g. "M2500" to
                        // "Move2500"; only LINK2500 gains a space, as "Link 2500".
                        case "L3000":
                            strModelName = "Lane3000";
                            break;
                        case "L5000":
                            strModelName = "Lane5000";
                            break;
                        case "L7000":
                            strModelName = "Lane7000";
                            break;
                        case "L8000":
                            strModelName = "Lane8000";
                            break;
                        case "M5000":
                            strModelName = "Move5000";
                            break;
                        case "LINK2500":
                            strModelName = "Link 2500";
                            break;
                        case "M2500":
                            strModelName = "Move2500";
                            break;
                        case "M3500":
                            strModelName = "Move3500";
                            break;
                        case "D5000":
                            strModelName = "Desk5000";
                            break;
                        case "D3000":
                            strModelName = "Desk3000";
                            break;
                        case "ISMP3":
                            strModelName = modelName;
                            break;
                        case "ISMP4":
                            strModelName = modelName;
                            break;
                        default:
                            // Unrecognized codes return an empty string rather than the input, so
                            // the 07 parser stores an empty Device.
                            strModelName = string.Empty;
                            Log.Info(AesdkMethod.GetThreadID() + "Invalid model name received in 07 command response : " + modelName);
                            break;
                    }

                    return strModelName;
                }
                catch (Exception ex)
                {
                    // Both the message and the stack trace are logged before the empty fallback is
                    // returned.
                    Log.Error(AesdkMethod.GetThreadID() + "Error in GetFullModelName: " + ex.Message);
                    Log.Error(AesdkMethod.GetThreadID() + "Error in GetFullModelName - StackTrace: " + ex.StackTrace);

                    return strModelName;
                }
            }
        #endregion
        #endregion
    }
}
