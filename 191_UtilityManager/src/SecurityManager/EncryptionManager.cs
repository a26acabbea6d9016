/*
 * Converts text to and from protected string forms chosen by a two-character flag, and also offers
 * standalone AES-256 and Base64 helpers. GetEncryptedData and GetDecryptedData mirror each other.
 * Each maps the flag to an AES key, built either from a seed, a serial number and a date-time
 * string or from the default key plus the date-time. Each then calls AesUtility and reads its
 * Response only when the call returns 1. Flags that need no cipher return early through hex or
 * Base64 conversion. Every public method catches its own exceptions, logs them and returns a
 * fallback value instead of throwing.
 */
using AESDK.AES;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Provides encryption and decryption services for the project
/// </summary>
namespace UtilityManager.SecurityManager
{    
    public static class EncryptionManager
    {
        /// <summary>
        /// Flag codes, compared with == against the strEncFlag argument, with the key constants
        /// kept beside them. GetEncryptedData also accepts the AES_DEFAULT_KEY constant itself as a
        /// flag value.
        /// </summary>
        public static class ENCRYPTION_TYPE
        {
            public const string NO_ENCRYPTION = "00";
            public const string AES_TERM_ENCRYPTION = "01";
            public const string AES_DEFAULT_KEY_ENCRYPTION = "02";
            public const string PLAIN_FORMAT = "03";
            public const string AES_CORP_ENCRYPTION = "99";
            public const string AES_DEFAULT_KEY = "<AES_DEFAULT_KEY>";
            public const string AES_128ECB_Key = "<AES_128ECB_KEY>";
            public const string AES_TERM_ENCRYPTION_BASE64 = "06";
            public const string AES_DEFAULT_KEY_ENCRYPTION_BASE64 = "05";
            public const string NO_ENCRYPTION_ENCODEBASE64 = "07";
        }

        /// <summary>
        /// These repeat the ENCRYPTION_TYPE key constants. AESDefaultKey below is initialised from
        /// the nested copy, not from these.
        /// </summary>
        public const string AES_DEFAULT_KEY = "<AES_DEFAULT_KEY>";
        public const string AES_128ECB_Key = "<AES_128ECB_KEY>";

        private static readonly log4net.ILog Log =
           log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Commands encryption key
        /// </summary>
        public static string AESDynamicKey     = string.Empty;

        /// <summary>
        /// AES Default key
        /// </summary>
        private readonly static string AESDefaultKey = ENCRYPTION_TYPE.AES_DEFAULT_KEY;

        /// <summary>
        /// Picks a key from the flag and encrypts strText through AesUtility. Any exception is
        /// logged and yields an empty string, for example Substring on a null seed or a seed
        /// shorter than nine characters. A response other than 1 also yields empty, so an empty
        /// result can mean empty input, a failure or a thrown error.
        /// </summary>
        public static string GetEncryptedData(int intThreadId, string strEncFlag, string strDateTime, string strText, string strSeedKey, string strSerialNumber)
        {
            string strEncrytedData = string.Empty;
            try
            {
                string strEncryptionType = null;
                // Null or empty text returns before the flag is examined, so even the hex and
                // Base64 flags produce an empty string here.
                if (string.IsNullOrEmpty(strText))
                {
                    return string.Empty;
                }

                string strAesKey = string.Empty;
                // The branches are tested in order and the first match wins. A match on a cipher
                // flag only sets the key and marker, and control then falls through to the AES
                // call below.
                if (strEncFlag == ENCRYPTION_TYPE.NO_ENCRYPTION)
                {
                    return AesdkMethod.ConvertStringToHex(strText);
                }
                else if (strEncFlag == ENCRYPTION_TYPE.AES_TERM_ENCRYPTION)
                {
                    // The key is the first nine seed characters, then the serial, then the
                    // date-time. For example, seed "ABCDEFGHIJK", serial "S1" and time "T" give
                    // "ABCDEFGHIS1T". A shorter seed throws ArgumentOutOfRangeException, which the
                    // catch turns into an empty result.
                    strAesKey = strSeedKey.Substring(0, 9) + strSerialNumber + strDateTime;
                }
                else if (strEncFlag == ENCRYPTION_TYPE.AES_DEFAULT_KEY_ENCRYPTION)
                {
                    // Flag 02 and a flag equal to the AES_DEFAULT_KEY constant (next branch) build
                    // the same key, because AESDefaultKey is initialised from that constant.
                    strAesKey = AESDefaultKey + strDateTime;
                }
                else if (strEncFlag == ENCRYPTION_TYPE.AES_DEFAULT_KEY)
                {
                    strAesKey = ENCRYPTION_TYPE.AES_DEFAULT_KEY + strDateTime;
                }
                else if (strEncFlag == ENCRYPTION_TYPE.AES_DEFAULT_KEY_ENCRYPTION_BASE64)
                {
                    strAesKey = ENCRYPTION_TYPE.AES_DEFAULT_KEY + strDateTime;
                    // Only the two Base64 flags pass this marker string to doAESEncrypt. Every
                    // other path leaves strEncryptionType null.
                    strEncryptionType = "Base64Enode";
                }
                else if (strEncFlag == ENCRYPTION_TYPE.AES_TERM_ENCRYPTION_BASE64)
                {
                    // This variant keys on the date-time string alone, so strSeedKey and
                    // strSerialNumber are ignored.
                    strAesKey = strDateTime;
                    strEncryptionType = "Base64Enode";
                }
                else if (strEncFlag == ENCRYPTION_TYPE.NO_ENCRYPTION_ENCODEBASE64)
                {
                    return EncodeWithBase64(strText);
                }

                // Also reached by any flag that matches no branch, PLAIN_FORMAT included. Such
                // flags arrive here with an empty key and a null marker.
                AesUtility objAes = new AesUtility();

                int intResponse = objAes.doAESEncrypt(strText, strAesKey, strEncryptionType);

                if (intResponse == 1)
                {
                    strEncrytedData = objAes.Response;
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Encryption Failed");
                }

            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in GetEncryptedText:" + ex.Message);
                return string.Empty;
            }
            return strEncrytedData;
        }

        /// <summary>
        /// Reverses GetEncryptedData for the same flag and date-time. Unlike the encryptor it has
        /// no empty-input check, and PLAIN_FORMAT hands the input back unchanged. Seed and serial
        /// default to null, so flag 01 without them throws NullReferenceException in Substring; the
        /// error is logged and empty is returned.
        /// </summary>
        public static string GetDecryptedData(int intThreadId, string strEncFlag, string strDateTime, string strEncyptedText, string strSeedKey = null, string strSerialNumber = null)
        {
            string strKey = null;
            string strDecryptedData = string.Empty;

            try 
            {
                string strAesKey = string.Empty;
                if (strEncFlag == ENCRYPTION_TYPE.NO_ENCRYPTION)
                {
                    return AesdkMethod.ConvertHexToString(strEncyptedText);
                }
                else if (strEncFlag == ENCRYPTION_TYPE.AES_TERM_ENCRYPTION)
                {
                    strAesKey = strSeedKey.Substring(0, 9) + strSerialNumber + strDateTime;
                }
                else if (strEncFlag == ENCRYPTION_TYPE.AES_DEFAULT_KEY_ENCRYPTION)
                {
                    strAesKey = AESDefaultKey + strDateTime;
                }
                else if (strEncFlag == ENCRYPTION_TYPE.PLAIN_FORMAT)
                {
                    strDecryptedData = strEncyptedText;
                    return strDecryptedData;
                }
                else if (strEncFlag == ENCRYPTION_TYPE.AES_DEFAULT_KEY_ENCRYPTION_BASE64)
                {
                    // Same marker string the encryptor sends for the Base64 flags. Both sides must
                    // use it for the same flags for a round trip to match.
                    strKey = "Base64Enode";
                    strAesKey = AESDefaultKey + strDateTime;
                }
                else if (strEncFlag == ENCRYPTION_TYPE.AES_TERM_ENCRYPTION_BASE64)
                {
                    strKey = "Base64Enode";
                    strAesKey = strDateTime;
                }
                else if (strEncFlag == ENCRYPTION_TYPE.NO_ENCRYPTION_ENCODEBASE64)
                {
                    strDecryptedData = DecodeWithBase64(strEncyptedText);
                    return strDecryptedData;
                }

                // This method has no branch for the AES_DEFAULT_KEY constant, so that value
                // reaches doAESDecrypt with an empty key, like any unmatched flag.
                AesUtility objAes = new AesUtility();
                int intResponse = objAes.doAESDecrypt(strEncyptedText, strAesKey, strKey);
                if (intResponse == 1)
                {
                    strDecryptedData = objAes.Response;
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Decryption Failed");
                }
                
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in GetDecryptedText: " + ex.Message);
                return string.Empty;
            }
            return strDecryptedData;
        }

        /// <summary>
        /// Builds the same key layout as flag 01: nine seed characters, then the serial, then the
        /// date-time. A null or empty input gives empty. A seed under nine characters throws inside
        /// the try and is logged, and empty is still returned because strAESKey was never
        /// reassigned.
        /// </summary>
        public static string GenerateAESKey(string strSeedKey, string strSerialNo, string strDateTime)
        {
            string strAESKey = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(strSeedKey) && !string.IsNullOrEmpty(strSerialNo) &&
                    !string.IsNullOrEmpty(strDateTime))
                    strAESKey = strSeedKey.Substring(0, 9) + strSerialNo + strDateTime;
                else
                    strAESKey = string.Empty;
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(1) + "Error in GenerateAESKey:" + ex.Message);
            }

            return strAESKey;
        }

        /// <summary>
        /// Encrypts a log payload under a key that includes the current time, and writes that time
        /// into the output so the key can be rebuilt. The STX and ETX markers frame the ciphertext.
        /// </summary>
        public static string GetEncryptedDataForLoggers(int intThreadId, string strData)
        {
            const string IDF_DATETIME = "DateTime: ";

            //contrl characters to indicate start and end of the encrypted data.
            const string IDF_STX = "STX";
            const string IDF_ETX = "ETX";

            try
            {
                // The format gives 14 digits: day, month, four-digit year, hour on the 12-hour
                // clock (01 to 12), minutes and seconds.
                string strDateTime = DateTime.Now.ToString("ddMMyyyyhhmmss");
                // AESDefaultKey is passed as the flag. It equals ENCRYPTION_TYPE.AES_DEFAULT_KEY,
                // so that branch is taken and the key becomes the default key plus this timestamp.
                // If encryption fails, the wrapped part reads just "STXETX".
                string strEncryptedData = GetEncryptedData(intThreadId, AESDefaultKey, strDateTime, strData, string.Empty, string.Empty);
                strEncryptedData = IDF_DATETIME + strDateTime +", Data: "+ IDF_STX + strEncryptedData + IDF_ETX;
                return strEncryptedData;
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in GetEncryptedDataForLoggers: " + ex.Message);
            }
            return strData;

        }

        /// <summary>
        /// Encrypts the specified text using AES Encryption
        /// </summary>
        /// <returns>Encrypted text</returns>
        public static string EncryptData(string strData)
        {
            // Returns Base64 of the AES ciphertext with PKCS7 padding, using the fixed bytes
            // below, or the sentinel "ERROR". The sentinel has five characters, and real Base64
            // output always has a length that is a multiple of four, so a caller can tell the two
            // apart.
            try
            {
                if ((strData == null) || (strData == string.Empty) || (strData.Trim().Length == 0))
                {
                    return "ERROR";
                }

                // The key is 32 ASCII bytes, matching KeySize 256. The vector is 16 bytes,
                // matching the 128-bit block.
                byte[] initVectorBytes = Encoding.ASCII.GetBytes("1234567890123456");
                byte[] keybytes = Encoding.ASCII.GetBytes("12345678901234561234567890123456");
                string txt = strData;
                byte[] plainTextBytes = Encoding.UTF8.GetBytes(txt);

                RijndaelManaged rijndaelCipher = new RijndaelManaged();

                rijndaelCipher.Mode = CipherMode.ECB;
                rijndaelCipher.Padding = PaddingMode.PKCS7;
                rijndaelCipher.BlockSize = 128;
                rijndaelCipher.KeySize = 256;

                ICryptoTransform encryptor = rijndaelCipher.CreateEncryptor(keybytes, initVectorBytes);

                MemoryStream memoryStream = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);

                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                // FlushFinalBlock writes the padded last block. Without it that block never
                // reaches memoryStream. For example, 5 UTF-8 bytes pad to one 16-byte block, which
                // encodes as 24 Base64 characters.
                cryptoStream.FlushFinalBlock();

                byte[] cipherTextBytes = memoryStream.ToArray();

                memoryStream.Close();
                cryptoStream.Close();

                return Convert.ToBase64String(cipherTextBytes);

            }
            catch (System.Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error while encrypting data : " + ex.Message);
                return "ERROR";
            }
        }

        /// <summary>
        /// Decrypt the specified data using AES decryption
        /// </summary>
        /// <param name="strData">Input text</param>
        /// <returns></returns>
        public static string DecryptData(string strData)
        {
            try
            {
                // Uses the same key, mode and padding as EncryptData. Invalid Base64
                // (FormatException) or wrong padding after decryption (CryptographicException)
                // ends in the catch and returns "ERROR".
                if ((strData == null) || (strData == string.Empty) || (strData.Trim().Length == 0))
                {
                    return "ERROR";
                }

                byte[] cipherTextBytes = Convert.FromBase64String(strData);

                byte[] initVectorBytes = Encoding.ASCII.GetBytes("1234567890123456");
                byte[] keybytes = Encoding.ASCII.GetBytes("12345678901234561234567890123456");

                RijndaelManaged rijndaelCipher = new RijndaelManaged();

                rijndaelCipher.Mode = CipherMode.ECB;
                rijndaelCipher.Padding = PaddingMode.PKCS7;
                rijndaelCipher.BlockSize = 128;
                rijndaelCipher.KeySize = 256;

                ICryptoTransform encryptor = rijndaelCipher.CreateDecryptor(keybytes, initVectorBytes);

                MemoryStream memoryStream = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);

                cryptoStream.Write(cipherTextBytes, 0, cipherTextBytes.Length);
                cryptoStream.FlushFinalBlock();
                // The variable is reused, so from here it holds the decrypted bytes, not
                // ciphertext.
                cipherTextBytes = memoryStream.ToArray();
                memoryStream.Close();
                cryptoStream.Close();

                return Encoding.UTF8.GetString(cipherTextBytes);

            }
            catch (System.Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in DecryptData: " + ex.Message);
                return "ERROR";
            }
        }
        /// <summary>
        /// Decode with base 64 encoding
        /// </summary>
        /// <param name="strRequest">Input text</param>
        /// <returns></returns>
        public static string DecodeWithBase64(string strRequest)
        {
            // Null input or invalid Base64 throws and returns empty. An empty result can therefore
            // mean either an empty payload or a failure.
            try
            {
                string strDecodeString = string.Empty;
                byte[] encoded = System.Convert.FromBase64String(strRequest);
                strDecodeString = Encoding.UTF8.GetString(encoded);
                return strDecodeString;
            }
            catch (Exception ex)
            {
                Log.Error("[DecodeWithBase64] Exception : " + ex.Message);
                return string.Empty;
            }
            
        }

        /// <summary>
        /// EncoeWithBase64 encoding
        /// </summary>
        /// <param name="strRequest">Input text</param>
        /// <returns></returns>
        public static string EncodeWithBase64(string strRequest)
        {
            // Example: "hi" becomes the bytes 0x68 0x69, then "aGk=". Null input throws
            // ArgumentNullException inside GetBytes and returns empty.
            try
            {
                string strEncodeString = string.Empty;
                byte[] plaintextBytes = Encoding.UTF8.GetBytes(strRequest);
                strEncodeString = System.Convert.ToBase64String(plaintextBytes);
                return strEncodeString;
            }
            catch (Exception ex)
            {
                Log.Error("[EncodeWithBase64] Exception : " + ex.Message);
                return string.Empty;
            }
        }
    }
}
