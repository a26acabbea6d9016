/*
 * Builds hashed tokens from account numbers and hashes other strings, returning the digests as
 * uppercase hex. GetSELVARAHashToken and GetSELVARAHashToken2 both return EntryMode, up to six
 * leading characters of AccNum, a marker (H01 or H02), the hex hash and, when Expiry is given, "="
 * plus Expiry. They differ in the hash: one SHA-256 of the UTF-8 text, or a chain of SHA-256
 * rounds, each over the previous digest plus the next salt. GetSELVARAHashToken3 and BasicHash use
 * MD5 over a prefix plus the content, and SELVARAHash100 puts HashPrefix in front before SHA-256.
 * The salt table and the hex converter are static and shared by every caller.
 */
using SELVARA.Collection;
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Security.Cryptography;
using System.Text;

namespace SELVARA.Console
{
    /// <summary>
    /// Summary description for SELVARAHashingClass.
    /// </summary>
    public static class SELVARAHashingClass
    {
        /// <summary>
        /// SoapHexBinary.ToString renders its Value as uppercase hex; each user sets Value right
        /// before calling ToString.
        /// </summary>
        private static SoapHexBinary HexConverter = 
            new SoapHexBinary();

        /// <summary>
        /// Keyed 1 to SaltIterations and filled on first use by GetSELVARAHashToken2.
        /// </summary>
        public static Dictionary<int, byte[]> s_SaltData = 
            new Dictionary<int, byte[]>();

        /// <summary>
        /// Number of chained rounds; GetSELVARAHashToken2 hashes nothing unless the salt table
        /// holds exactly this many entries.
        /// </summary>
        public const int SaltIterations = 3;
        public const int SaltLen = 200;

        /// <summary>
        /// Public and writable, so changing it changes every later SELVARAHash100 result.
        /// </summary>
        public static String HashPrefix = "AJBHASH100";
        #region Get SELVARA Hash Token
        /// <summary>
        /// Hashes the AccNum with sha256.  This value should be already paddded.
        /// </summary>
        /// <param name="AccNum">The Account number is be hashed, should not be null.</param>
        /// <param name="EntryMode">The Entry Mode, this is a 2 byte string, should not be null.</param>
        /// <param name="Expiry">The expiry should be encripted and not be null.
        /// This value can be a empty string but not null.</param>
        /// <returns>Returns the token that has been conprosed
        ///  the token that returns is as follows:
        ///  ANY_LENGTH    NA   H01 HASH  NA|NA|NA = NA or
        ///  LENGTH     AMT  H01 HASH  NA|NA|NA = NA
        /// </returns>
        public static String GetSELVARAHashToken(String AccNum, String EntryMode, 
            String Expiry)
        {
            try
            {
                // A null AccNum or EntryMode yields "" rather than an exception; an empty AccNum
                // is still hashed.
                if (null == AccNum)
                    return "";

                if (null == EntryMode)
                    return "";

                // E.g. Expiry "2512" becomes "=2512"; null or empty adds nothing to the token.
                if (String.IsNullOrEmpty(Expiry))
                    Expiry = "";
                else
                    Expiry = "=" + Expiry;
                String sFirst6 = "";
                // A shorter number is used whole, so the prefix can be fewer than six characters.
                if (AccNum.Length < 6)
                    sFirst6 = AccNum;
                else
                    sFirst6 = AccNum.Substring(0, 6);

                String shaString = sha256encrypt(AccNum);
                // E.g. EntryMode "01" and AccNum "4111111111111111" with no expiry give "01" +
                // "411111" + "H01" + 64 hex characters, 75 in all.
                return String.Concat(EntryMode, sFirst6, "H01", shaString,
                    Expiry);
            }
            catch (Exception e)
            {
                // Any exception is logged and "" returned, the same result as a null argument.
                BaseRout.LogException(e.Message);
            }
            return "";
        }

        /// <summary>
        /// Hashes the AccNum using multiple salts with sha256. 
        /// This value should be already paddded.
        /// </summary>
        /// <param name="AccNum">The Account number is be hashed, 
        /// should not be null.</param>
        /// <param name="EntryMode">The Entry Mode, this is a 2 byte string, 
        /// should not be null.</param>
        /// <param name="Expiry">The expiry should be encripted and 
        /// not be null. This value can be a empty string but not null.</param>
        /// <returns>Returns the token that has been conprosed
        ///  the token that returns is as follows:
        ///  ANY_LENGTH    NA   H02 HASH  NA|NA|NA = NA or
        ///  LENGTH     AMT  H02 HASH  NA|NA|NA = NA
        /// </returns>
        public static String GetSELVARAHashToken2(String AccNum, String EntryMode, 
            String Expiry)
        {
            // Passes false, so the full token is built rather than the bare hash.
            return GetSELVARAHashToken2(AccNum, EntryMode, Expiry, false);
        }

        /// <summary>
        /// Hashes the AccNum using multiple salts with sha256. 
        /// This value should be already paddded.
        /// </summary>
        /// <param name="AccNum">The Account number is be hashed, 
        /// should not be null.</param>
        /// <param name="EntryMode">The Entry Mode, this is a 2 byte string, 
        /// should not be null.</param>
        /// <param name="Expiry">The expiry should be encripted and 
        /// not be null. This value can be a empty string but not null.</param>
        /// <param name="DoShortHash">Sets the hash of the 
        /// AccNum to be shorter when stored in cardData</param>
        /// <returns>Returns the token that has been conprosed
        ///  the token that returns is as follows:
        ///  ANY_LENGTH    NA   H02 HASH  NA|NA|NA = NA or
        ///  LENGTH     AMT  H02 HASH  NA|NA|NA = NA
        /// </returns>
        public static String GetSELVARAHashToken2(String AccNum, String EntryMode, 
            String Expiry, bool DoShortHash)
        {
            //Generate Salts
            if (s_SaltData.Count < SaltIterations)
            {
                //ONLY SaltIterations SUPPORTED!
                s_SaltData.Clear();

                // The table is refilled whenever it holds fewer than SaltIterations entries;
                // clearing first matters because Dictionary.Add throws on a key that is already
                // present.
                s_SaltData.Add(1, Encoding.ASCII.GetBytes("SALT1_PLACEHOLDER"));

                s_SaltData.Add(2, Encoding.ASCII.GetBytes("SALT2_PLACEHOLDER"));

                s_SaltData.Add(3, Encoding.ASCII.GetBytes("SALT3_PLACEHOLDER"));
            }

            SELVARA.Collection.ArrayByte shaArray = new SELVARA.Collection.ArrayByte();

            try
            {
                // A table holding more than SaltIterations entries is never refilled, so every
                // call then returns "".
                if (SaltIterations != s_SaltData.Count)
                    return "";

                if (null == AccNum)
                    return "";

                if (null == EntryMode)
                    return "";

                if (String.IsNullOrEmpty(Expiry))
                    Expiry = "";
                else
                    Expiry = "=" + Expiry;
                String sFirst6 = "";
                if (AccNum.Length < 6)
                    sFirst6 = AccNum;
                else
                    sFirst6 = AccNum.Substring(0, 6);


                shaArray.Clear();
                // The first round hashes the account bytes followed by salt 1.
                shaArray.Append(BaseRout.GetBytes(AccNum));

                byte[] hashVal = null;

                // Trace: H1 = SHA256(account + salt1), H2 = SHA256(H1 + salt2), H3 = SHA256(H2 +
                // salt3), and H3 becomes 64 hex characters. Keys must run 1 to Count, or the
                // indexer throws and the catch returns "".
                for (int i = 1; i <= s_SaltData.Count; i ++)
                {
                    shaArray.Append(s_SaltData[i]);
                    hashVal = sha256encrypt(shaArray);

                    shaArray.Clear();
                    shaArray.Append(hashVal);
                }

                // The short form is only the 64 hex characters, without EntryMode, prefix, marker
                // or expiry.
                if (DoShortHash)
                    return byteArrayToString(hashVal);

                return String.Concat(EntryMode, sFirst6, "H02", 
                    byteArrayToString(hashVal), 
                    Expiry);
            }
            catch (Exception e)
            {
                BaseRout.LogException(e.Message);
            }
            return "";
        }
        #endregion

        #region Hashing Tools
        /// <summary>
        /// Hash Utility
        ///
        /// <remarks>Hashes the content supplied with a salt and returns
        /// back as a string representing the hexadecimal value of the hash.
        /// <example>var hashValue = SELVARA.Console.SELVARAHashingClass.GetSELVARAHashToken3("Hash This!");</example>
        /// </remarks>
        /// </summary>
        /// <param name="content">The content to be hashed</param>
        /// <returns>If content is not empty, will always return the 
        /// hexadecimal string value of the hash, </returns>
        public static String GetSELVARAHashToken3(String content)
        {
            // ASCEncoding casts each char to a byte, so characters above 255 keep only their low
            // byte; a null content adds nothing to the prefix.
            ASCEncoding encoder = new ASCEncoding();
            String hashValue = "";

            using (MD5CryptoServiceProvider md5Hash = new MD5CryptoServiceProvider())
            {
                //Hash the content and convert it back to an array of bytes
                byte[] cByteArray = encoder.GetBytes("HASH3_SALT_PLACEHOLDER" + content);
                cByteArray = md5Hash.ComputeHash(cByteArray);
                HexConverter.Value = cByteArray;
                // MD5 gives 16 bytes, so the result is 32 hex characters.
                hashValue = HexConverter.ToString();
            }

            return hashValue;
        }

        /// <summary>
        /// Hashes seed followed by payload with MD5. When scramble is set, the digest is passed to
        /// BaseRout.SELVARA_encode, and the same array is then formatted.
        /// </summary>
        public static string BasicHash(string payload, string seed, bool scramble, bool bcd)
        {
            string result = "";
            using (var md5Hash  = new MD5CryptoServiceProvider())
            {
                //Hash the content and convert it back to an array of bytes
                byte[] md5res = md5Hash.ComputeHash(BaseRout.GetBytes(seed + payload));
                if (scramble)
                {
                    BaseRout.SELVARA_encode(md5res.Length, null, md5res, 0);
                }
                // bcd gives 32 hex characters; otherwise the raw digest bytes go through
                // BaseRout.GetString.
                if (bcd)
                {
                    HexConverter.Value = md5res;
                    result = HexConverter.ToString();
                }
                else
                {
                    result = BaseRout.GetString(md5res);
                }
            }

            return result;
        }
        
        /// <summary>
        /// Null input returns null; otherwise all Count bytes from index 0 are hashed into a
        /// 32-byte digest.
        /// </summary>
        public static byte[] sha256encrypt(SELVARA.Collection.ArrayByte ByteStrToHash)
        {
            if (ByteStrToHash == null)
                return null;

            byte[] Result = null;

            using (SHA256Managed sha256hasher = new SHA256Managed())
            {
                Result = sha256hasher.ComputeHash(
                    ByteStrToHash.CopyFromIndex(0, 
                    ByteStrToHash.Count));
            }


            return Result;
        }

        /// <summary>
        /// Does a Hash256 Encrypyion on a datastring and returns
        /// the hex value that reperents the hashed data
        /// </summary>
        /// <param name="StrToHash"> The string to be hashed</param>
        /// <returns>Returns the hex value that reperents the hashed
        /// data, to note this is not a string</returns>
        public static String sha256encrypt(String StrToHash)
        {
            if (null == StrToHash)
                return "";

            // UTF-8 is used here, so non-ASCII text hashes differently than in
            // GetSELVARAHashToken3, which casts each char to a byte.
            UTF8Encoding utf8 = new UTF8Encoding();
            String Result = "";

            using (SHA256Managed sha256hasher = new SHA256Managed())
            {
                byte[] hashedValue = sha256hasher.ComputeHash(utf8.GetBytes(StrToHash));
                Result = byteArrayToString(hashedValue);
            }
            

            return Result;
        }

        /// <summary>
        /// Helper function to be used if the developer works with Hash
        /// Algorithms such as MD5 and SHA1
        /// </summary>
        /// <param name="inputArray">The byte array to convert to a 
        /// string value</param>
        /// <returns>The hex string value of the byte array passed into
        /// the function</returns>
        public static String byteArrayToString(byte[] inputArray)
        {
            StringBuilder output = new StringBuilder("");
            // X2 gives two uppercase digits per byte, e.g. {0x0A, 0xFF} becomes "0AFF"; a null
            // array throws.
            for (int i = 0; i < inputArray.Length; i++)
                output.Append(inputArray[i].ToString("X2"));

            return output.ToString();
        }
        #endregion

        #region Hash Utilities
        /// <summary>
        /// Creates a SELVARA Hash, where it prefixs the string supplied 
        /// with a key, then does a SHA256 Encrypyion
        /// on a datastring and returns the hex value 
        /// that reperents the hashed data
        /// </summary>
        /// <param name="StrToHash"> The string to be hashed
        /// </param>
        /// <returns>Returns the hex value that reperents the hashed
        /// data, to note this is not a string
        /// </returns>
        public static String SELVARAHash100(String StrToHash)
        {
            // Null or empty input yields "" rather than the hash of the prefix alone.
            if (String.IsNullOrEmpty(StrToHash))
                return "";

            // E.g. "123" hashes the UTF-8 text "AJBHASH100123".
            return sha256encrypt(HashPrefix + StrToHash);
        }
        #endregion
    }
}
