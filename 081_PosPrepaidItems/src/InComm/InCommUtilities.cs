using System;
using System.Text;

namespace Pos.PrepaidItems.InComm
{
    public class InCommUtilities
    {
        /// <summary>
        /// The access id is Base64-encoded from its ASCII bytes. For example, "ab" becomes "YWI=".
        /// The result forms the header value "Incomm encodedId:signature".
        /// </summary>
        public static string GenerateAuthorizationValue(string accessId, string signature)
        {
            // InComm requires the AccessId string to use the non-URL safe Base64 encoding format.
            var encodedAccessId = Convert.ToBase64String(GetBytes(accessId));

            return String.Format("Incomm {0}:{1}", encodedAccessId, signature);
        }

        public static string GenerateSignature(string privateAccessKey, string canonicalString)
        {
            byte[] hash = null;

            // Use the HMAC SHA1 algorithm (RFC 2104), while using the ASCII encoding 
            // for both the data and encryption key.
            using (var sha = new System.Security.Cryptography.HMACSHA1(GetBytes(privateAccessKey), true))
            {
                var bytes = GetBytes(canonicalString);

                // InComm requires a signature generated using an HMAC SHA1 hashing algorithm.
                hash = sha.ComputeHash(bytes);
            }

            // The final signature string should take the hash and encode it in standard Base64 encoding.
            return Convert.ToBase64String(hash);
        }

        /// <summary>
        /// ASCII encoding turns each non-ASCII character into '?', so any such character in a key
        /// or string changes the signature.
        /// </summary>
        private static byte[] GetBytes(string theString)
        {
            return Encoding.ASCII.GetBytes(theString);
        }

        /// <summary>
        /// The parts are joined with no separator, so their order must match what the service
        /// signs: time, then content type, then path.
        /// </summary>
        public static string GetCanonicalString(string inCommDateTime, string contentType, string resourcePath)
        {
            return inCommDateTime + contentType + resourcePath;
        }

        public static string GetInCommDateTime()
        {
            // InComm is requesting the timestamp format to be 24-hour UTC time with millisecond detail for requests.
            return DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture);
        }

        public static InCommField? GetInCommFieldFromResponseToken(string token)
        {
            // Both null and empty tokens are rejected. An unknown non-empty token returns null
            // instead of throwing.
            if (String.IsNullOrEmpty(token)) throw new ArgumentNullException("token");

            switch (token)
            {
                case "amount":        return InCommField.Amount;
                case "authID":        return InCommField.AuthorizationId;
                case "balance":       return InCommField.Balance;
                case "code":          return InCommField.Code;
                case "pin":           return InCommField.Pin;
                case "responseCode":  return InCommField.ResponseCode;
                case "responseText":  return InCommField.ResponseText;
                case "serialNum":     return InCommField.SerialNumber;
                case "transactionID": return InCommField.TransactionId;
            }

            return null;
        }

        public static string GetNewTransactionId()
        {
            // The "N" format gives 32 hex digits with no hyphens.
            return Guid.NewGuid().ToString("N");
        }
    }
}
