/*
 * Holds two JSON request shapes plus a static set of stateless helpers for text encoding, AES
 * calls, format checks, process termination and LRC computation. The helpers do not call one
 * another and share nothing but the class logger. Most of them catch exceptions, log the message
 * and return a fallback (an empty string, false, or a partly filled list or array) instead of
 * throwing. Because of this, callers cannot tell a failure apart from a legitimately empty result.
 */
using AESDK.AES;
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using WinSCP;
using YamlDotNet.Serialization;
using System.Xml;
using ServiceManager.SecurityManager;
using System.Security.Cryptography.X509Certificates;
using System.IO.Compression;

namespace ServiceManager.UtilityManager
{
    /// <summary>
    /// Newtonsoft maps each string property to the dotted numeric key in its JsonProperty attribute
    /// on both serialization and deserialization, so renaming a property leaves the wire format
    /// unchanged.
    /// </summary>
    public class getDummyTemplateDownloadDetails
    {
        [JsonProperty("1.3")]
        public string Terminal_Id { get; set; }

        [JsonProperty("2.1")]
        public string Serial_Number { get; set; }

        [JsonProperty("2.2")]
        public string MAC_Address { get; set; }


        [JsonProperty("3.1")]
        public string FormFactor_Code { get; set; }

        [JsonProperty("3.2")]
        public string FormFactor_Model_Name { get; set; }

        [JsonProperty("3.7")]
        public string FormFactor_OS_Version { get; set; }

        [JsonProperty("91.1.1")]
        public string FormFactor_Part_Hash { get; set; }

        [JsonProperty("91.1.2")]
        public string FormFactor_Total_Memory { get; set; }

        [JsonProperty("91.1.3")]
        public string Formfactor_Available_Memory { get; set; }

        [JsonProperty("92.19.26")]
        public string JobId { get; set; }
    }

    /// <summary>
    /// Maps its properties onto dotted numeric keys in the 302 and 400 groups, the same way as the
    /// class above; all values travel as strings.
    /// </summary>
    public class GetInstallStatusRequestDetals
    {
        [JsonProperty("302.66")]
        public string IPAddress { get; set; }
        [JsonProperty("302.67")]
        public string DNS1Address { get; set; }
        [JsonProperty("302.68")]
        public string DNS2Address { get; set; }
        [JsonProperty("302.69")]
        public string GatewayAddress { get; set; }
        [JsonProperty("302.70")]
        public string SubnetMaskAddress { get; set; }
        [JsonProperty("302.85")]
        public string BELTETRAEncryptionSupport { get; set; }

        [JsonProperty("400.6")]
        public string OfflineTxNCount { get; set; }
        [JsonProperty("400.7")]
        public string OfflineSignatureCount { get; set; }
        [JsonProperty("400.8")]
        public string OfflineReversalCount { get; set; }
        [JsonProperty("400.9")]
        public string OfflineRefundCount { get; set; }
        [JsonProperty("400.10")]
        public string OfflineVoidCount { get; set; }
        [JsonProperty("400.11")]
        public string OfflineTelbedorIVRTxnCount { get; set; }
        [JsonProperty("400.12")]
        public string OfflineProcessorIVRTxnCount { get; set; }
    }
    public static class UtilsMethods
    {
        #region Declarations

        /// <summary>
        /// One logger, named after the declaring type, is shared by every helper in the class.
        /// </summary>
        private static readonly ILog LogWriter = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Declarations

        #region String Conversion

        public static string StringToHex(this string inputString)
        {
            try
            {
                // Uses the system default encoding, so the hex output is the byte form under that
                // encoding; for example "AB" gives "4142".
                byte[] ba = Encoding.Default.GetBytes(inputString);
                string hexString = BitConverter.ToString(ba);
                hexString = hexString.Replace("-", string.Empty);
                return hexString;
            }
            catch (Exception ex)
            {
                UtilsMethods.LogWriter.Error("[StringToHex] Exception : " + ex.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// Pairs of hex digits become characters with that code (0 to 255), so "4142" gives "AB".
        /// This inverts StringToHex only where each character encodes to a single byte equal to its
        /// code.
        /// </summary>
        public static string HexToString(this string inputHexstring)
        {
            try
            {
                string strValue = string.Empty;
                var tempINPUT = new StringBuilder();
                while (inputHexstring.Length > 0)
                {
                    // On an odd-length input the last Substring throws, and like null or non-hex
                    // input this ends in an empty string.
                    tempINPUT.Append(Convert.ToChar(Convert.ToUInt32(inputHexstring.Substring(0, 2), 16)));
                    inputHexstring = inputHexstring.Substring(2, inputHexstring.Length - 2);
                }
                strValue = tempINPUT.ToString();
                return strValue;
            }
            catch (Exception ex)
            {
                UtilsMethods.LogWriter.Error("[HexToString] Exception : " + ex.Message);
            }
            return string.Empty;
        }

        public static byte[] HexstringToByte(string inputHexstring)
        {
            // This runs before the try block, so a null input throws to the caller rather than
            // being logged.
            int NumberChars = inputHexstring.Length;
            // An odd length rounds down; the final pass then reads past the end and throws,
            // leaving earlier bytes set. Any invalid digit likewise stops the fill, and later
            // bytes stay zero.
            byte[] bytes = new byte[NumberChars / 2];
            try
            {
                for (int i = 0; i < NumberChars; i += 2)
                    bytes[i / 2] = Convert.ToByte(inputHexstring.Substring(i, 2), 16);
            }
            catch (Exception ex)
            {
                UtilsMethods.LogWriter.Error("[HexstringToByte] Exception : " + ex.Message);
            }
            return bytes;
        }

        /// <summary>
        /// Collects each non-overlapping piece between the markers, in order, without nesting. For
        /// example, "[a][b]" with "[" and "]" yields "a" then "b": the first pass finds start 0 and
        /// end 2, takes "a", and continues on "[b]".
        /// </summary>
        public static List<string> ExtractFromString(string text, string startString, string endString)
        {
            List<string> matched = new List<string>();
            try
            {
                int indexStart = 0, indexEnd = 0;
                bool exit = false;
                while (!exit)
                {
                    // The start search begins at the start of the remaining text, the end search
                    // just after the start marker, and the text is cut after each end marker.
                    indexStart = text.IndexOf(startString);
                    indexEnd = indexStart == -1 ? -1 : text.IndexOf(endString, indexStart + startString.Length);
                    if (indexStart != -1 && indexEnd != -1)
                    {
                        matched.Add(text.Substring(indexStart + startString.Length, indexEnd - indexStart - startString.Length));
                        text = text.Substring(indexEnd + endString.Length);
                    }
                    else
                        exit = true;
                }
            }
            catch (Exception ex)
            {
                LogWriter.Error($"[ExtractFromString] Exception : {ex.Message}");
            }
            return matched;
        }

        public static string AESEncryptedText(string textToEncrypt, string keyToEncryptText, string supportBase64 = null)
        {
            try
            {
                AESDK.AES.AesUtility aesUtility = new AESDK.AES.AesUtility();
                string strEncryptedText = string.Empty;
                // A new AesUtility is made on each call, and supportBase64 is passed to it
                // unchanged.
                int result = aesUtility.doAESEncrypt(textToEncrypt, keyToEncryptText, supportBase64);
                // Only a result of 1 counts as success; any other result, and any exception, gives
                // an empty string.
                if (result == 1)
                {
                    strEncryptedText = aesUtility.Response;
                }

                return strEncryptedText;
            }
            catch (Exception ex)
            {
                UtilsMethods.LogWriter.Error("[AESEncryptedText] Exception : " + ex.Message);
            }
            return string.Empty;
        }

        public static string AESDecryptedText(string textToDecrypt, string keyToDecryptText, string supportBase64 = null)
        {
            try
            {
                AESDK.AES.AesUtility aesUtility = new AESDK.AES.AesUtility();
                string strDecryptedText = string.Empty;
                // As with encryption, Response is used only when the call returns 1; otherwise the
                // result is empty.
                int result = aesUtility.doAESDecrypt(textToDecrypt, keyToDecryptText, supportBase64);
                if (result == 1)
                {
                    strDecryptedText = aesUtility.Response;
                }
                return strDecryptedText;
            }
            catch (Exception ex)
            {
                UtilsMethods.LogWriter.Error("[AESDecryptedText] Exception : " + ex.Message);
            }
            return string.Empty;
        }



        #endregion

        #region Request/Response Conversion

        public static bool IsValidJson(this string inputJsonString)
        {
            /*
             * VHQAPP-17812 - Property value inclusion of \" in Event Data Json request causing UI Exception and 500 Error reponse from endpoints
             */
            inputJsonString = inputJsonString.Replace("\\", "");
            // Every backslash has already been removed, so the text checked is not exactly the
            // input. Because && binds tighter than ||, the text must be wrapped in {} or [] with
            // no surrounding whitespace. A null input throws here to the caller.
            if (inputJsonString.StartsWith("{") && inputJsonString.EndsWith("}") || //For object
                inputJsonString.StartsWith("[") && inputJsonString.EndsWith("]")) //For array
            {
                try
                {
                    // Parsing is used only as a check; the parsed token is thrown away.
                    Newtonsoft.Json.Linq.JToken.Parse(inputJsonString);
                    return true;
                }
                catch (JsonReaderException jex)
                {
                    LogWriter.Error("[IsValidJson] JsonReaderException : " + jex.Message);
                    return false;
                }
                catch (Exception ex) //some other exception
                {
                    LogWriter.Error("[IsValidJson] Exception : " + ex.Message);
                    return false;
                }
            }
            else
            {
                LogWriter.Error("Invalid Json string.");
                return false;
            }
        }

        public static bool IsValidXML(string inputXmlString)
        {
            try
            {
                if (!string.IsNullOrEmpty(inputXmlString))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // LoadXml needs a single root element. Only XmlException is caught, so other
                    // exceptions reach the caller.
                    xmlDoc.LoadXml(inputXmlString);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (XmlException)
            {
                return false;
            }
        }

        public static bool IsValidEmail(string email)
        {
            try
            {
                var addr = new System.Net.Mail.MailAddress(email);
                return addr.Address == email;
            }
            catch
            {
                return false;
            }
        }

        public static bool IsValidIPv4(string ipString)
        {
            try
            {
                if (String.IsNullOrWhiteSpace(ipString))
                {
                    return false;
                }

                // Exactly four dot-separated parts are required. "1.2.3" and "1.2.3.4.5" both fail
                // here.
                string[] splitValues = ipString.Split('.');
                if (splitValues.Length != 4)
                {
                    return false;
                }

                byte tempForParsing;

                return splitValues.All(r => byte.TryParse(r, out tempForParsing));
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region Common Methods

        public static void KillProcessByName(string processName)
        {
            try
            {
                // GetProcessesByName takes the name without its ".exe" extension.
                Process[] processList = Process.GetProcessesByName(processName);

                foreach (var process in processList)
                {
                    // Each process is killed and awaited in turn. An exception on one ends the
                    // loop, so any later matches are left running.
                    process.Kill();
                    process.WaitForExit();
                    LogWriter.Info($"{process.ProcessName} process terminated forcefully.");
                }
            }
            catch (Exception ex)
            {
                LogWriter.Error($"[KillProcessByName] Exception : {ex.Message}");
            }
        }

        public static string CalcuLRC(string strdata)
        {
            char lrc;
            string content;
            int intLrcValue = 0;
            int startIndex = 0;
            try
            {
                // Counting starts at the first STX, or at the start of the text if there is none.
                if (strdata.IndexOf('\u0002') == -1)
                {
                    startIndex = 0;
                }
                else
                {
                    startIndex = strdata.IndexOf('\u0002');
                }

                // The length is the ETX index plus one. With no ETX this gives length 0, the loop
                // does nothing and the result is the NUL character.
                strdata = strdata.Substring(startIndex, strdata.IndexOf('\u0003') + 1); // get index of first ETX

                // XORs every character after STX up to and including the first ETX. For example,
                // STX 'A' ETX gives 0x41 ^ 0x03 = 0x42, which is "B".
                foreach (char c in strdata)
                {
                    if (c == '\u0002')
                    {
                        continue;
                    }
                    else if (c == '\u0003')
                    {
                        // The ETX itself takes part in the LRC before the loop stops.
                        intLrcValue ^= Convert.ToByte(c);
                        break;
                    }
                    intLrcValue ^= Convert.ToByte(c);
                }
                // A character above 255 makes Convert.ToByte throw, so such input, like null
                // input, returns an empty string.
                lrc = Convert.ToChar(intLrcValue);
                return lrc.ToString();
            }
            catch (Exception e)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) + "Error in  CalcuLRC() : " + e.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// The UTF-8 bytes of the text are Base64 encoded, so "hi" gives "aGk="; null input yields
        /// an empty string.
        /// </summary>
        public static string EncodeWithBase64(string strRequest)
        {
            try
            {
                string strEncodedRequest = string.Empty;
                byte[] XmlDataInBytes = System.Text.Encoding.UTF8.GetBytes(strRequest);
                return strEncodedRequest = System.Convert.ToBase64String(XmlDataInBytes);
            }
            catch (Exception e)
            {
                LogWriter.Error("[EncodeWithBase64] Exception : " + e.Message);
            }
            return string.Empty;
        }

        public static string DecodeWithBase64(string strRequest)
        {
            try
            {
                string strDecodedRequest = string.Empty;
                // Invalid Base64 throws FormatException and yields an empty string. Byte sequences
                // that are not valid UTF-8 decode to U+FFFD rather than failing.
                byte[] decodedBytes = System.Convert.FromBase64String(strRequest);
                return strDecodedRequest = System.Text.Encoding.UTF8.GetString(decodedBytes);
            }
            catch (Exception e)
            {
                LogWriter.Error("[DecodeWithBase64] Exception : " + e.Message);
            }
            return string.Empty;
        }

        public static string UTFResponse(string strResponse)
        {
            try
            {
                string strValue;
                // The UTF-8 round trip returns well-formed text unchanged, while lone surrogates
                // come back as U+FFFD.
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(strResponse);
                return strValue = Encoding.UTF8.GetString(bytes);
            }
            catch (Exception ex)
            {
                LogWriter.Error("[UTFResponse] Exception : " + ex.Message);
            }
            return string.Empty;
        }



        #endregion
    }
}
