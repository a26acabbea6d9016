/*
 * Holds the request parts that form the HMAC string to sign. ToString joins method, path plus
 * query, body hash and timestamp with newlines. Body hashes are Base64 SHA-256 of UTF-8 text or of
 * a stream's bytes.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace InStoreFrontendService.Client.Services
{
    public class HmacDataToSign
    {
        public string BodyHash { get; set; }

        public string HttpMethod { get; set; }

        public string Path { get; set; } = string.Empty;

        public string Query { get; set; } = string.Empty;

        public DateTimeOffset Timestamp { get; set; }

        public HmacDataToSign()
        {
            BodyHash = string.Empty;
        }

        public static string ComputeBodyHash(string body)
        {
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            var bytes = HmacStringEncoding.GetBytes(body);

            using var sha256 = new SHA256Managed();
            var hashBody = Convert.ToBase64String(sha256.ComputeHash(bytes));

            return hashBody;
        }

        /// <summary>
        /// Hashes from the stream's current position to its end and leaves the stream there.
        /// </summary>
        public static string ComputeBodyHash(Stream body)
        {
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            using var sha256 = new SHA256Managed();
            var hashBody = Convert.ToBase64String(sha256.ComputeHash(body));

            return hashBody;
        }

        public string GetTimestampAsString()
        {
            // Round-trip format, which keeps fractional seconds and the offset. The signer sends
            // this exact text as its timestamp header.
            return Timestamp.ToString("O");
        }

        public override string ToString()
        {
            // An empty body hash is replaced by the hash of an empty body, so a request with no
            // body signs like one with an empty body.
            var stringToSign = string.Join("\n", HttpMethod, (Path ?? string.Empty) + (Query ?? string.Empty), string.IsNullOrEmpty(BodyHash) ? ComputeBodyHash(string.Empty) : BodyHash, GetTimestampAsString());

            return stringToSign;
        }
    }
}
