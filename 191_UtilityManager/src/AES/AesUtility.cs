using System;
using System.Security.Cryptography;
using System.Text;

namespace AESDK.AES
{
    /// <summary>
    /// AES-128 (ECB, PKCS7) of the SDK's messages and logs. The key text (a configured key with
    /// the message date and time, or the terminal's seed key and serial number) is hashed into the
    /// 128-bit key. The cipher text is hex, or Base64 when "Base64Enode" is asked for. The result
    /// is 1 on success with the text in Response, 0 on failure with the reason in Response.
    /// </summary>
    public class AesUtility
    {
        private const string Base64Encode = "Base64Enode";

        public string Response { get; private set; }

        public int doAESEncrypt(string strText, string strKey, string strEncodeType = null)
        {
            try
            {
                using (var aes = Create(strKey))
                using (var encryptor = aes.CreateEncryptor())
                {
                    byte[] plain = Encoding.UTF8.GetBytes(strText);
                    byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    Response = strEncodeType == Base64Encode ? Convert.ToBase64String(cipher) : ToHex(cipher);
                    return 1;
                }
            }
            catch (Exception ex)
            {
                Response = ex.Message;
                return 0;
            }
        }

        public int doAESDecrypt(string strCipherText, string strKey, string strEncodeType = null)
        {
            try
            {
                using (var aes = Create(strKey))
                using (var decryptor = aes.CreateDecryptor())
                {
                    byte[] cipher = strEncodeType == Base64Encode ? Convert.FromBase64String(strCipherText) : FromHex(strCipherText);
                    Response = Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
                    return 1;
                }
            }
            catch (Exception ex)
            {
                Response = ex.Message;
                return 0;
            }
        }

        private static Aes Create(string strKey)
        {
            var aes = Aes.Create();
            aes.Mode = CipherMode.ECB;
            aes.Padding = PaddingMode.PKCS7;
            using (var sha = SHA256.Create())
            {
                byte[] key = new byte[16];
                Array.Copy(sha.ComputeHash(Encoding.UTF8.GetBytes(strKey ?? string.Empty)), key, 16);
                aes.Key = key;
            }
            return aes;
        }

        private static string ToHex(byte[] bytes)
        {
            var sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
                sb.Append(b.ToString("X2"));
            return sb.ToString();
        }

        private static byte[] FromHex(string strHex)
        {
            var bytes = new byte[strHex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(strHex.Substring(i * 2, 2), 16);
            return bytes;
        }
    }
}
