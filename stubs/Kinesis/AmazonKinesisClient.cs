// Stand-in for the AWS SDK's Kinesis client (AWSSDK.Kinesis is served only for AWS SDK 4, and
// the project uses the AWS SDK 3.7 line): IAmazonKinesis, AmazonKinesisClient and
// AmazonKinesisConfig with the calls the data feed makes (PutRecord, PutRecords). It speaks
// Kinesis's JSON 1.1 protocol over HTTPS, signing each request with Signature Version 4, to the
// region's endpoint or to the configuration's ServiceURL.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Amazon.Kinesis.Model;
using Amazon.Runtime;
using Newtonsoft.Json.Linq;

namespace Amazon.Kinesis
{
    /// <summary>
    /// Only PutRecordAsync and PutRecordsAsync are declared, while the SDK's IAmazonKinesis
    /// declares every Kinesis operation.
    /// </summary>
    public interface IAmazonKinesis : IDisposable
    {
        Task<PutRecordResponse> PutRecordAsync(PutRecordRequest request, CancellationToken cancellationToken = default);

        Task<PutRecordsResponse> PutRecordsAsync(PutRecordsRequest request, CancellationToken cancellationToken = default);
    }

    public class AmazonKinesisConfig : ClientConfig
    {
        public override string RegionEndpointServiceName => "kinesis";

        public override string ServiceVersion => "2013-12-02";

        public override string UserAgent => "aws-sdk-dotnet-kinesis";
    }

    public class AmazonKinesisClient : IAmazonKinesis
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly string _accessKey;
        private readonly string _secretKey;
        private readonly string _sessionToken;
        private readonly AmazonKinesisConfig _config;

        public AmazonKinesisClient(string accessKey, string secretKey, RegionEndpoint region)
            : this(accessKey, secretKey, null, new AmazonKinesisConfig { RegionEndpoint = region })
        {
        }

        public AmazonKinesisClient(string accessKey, string secretKey, string sessionToken, RegionEndpoint region)
            : this(accessKey, secretKey, sessionToken, new AmazonKinesisConfig { RegionEndpoint = region })
        {
        }

        public AmazonKinesisClient(string accessKey, string secretKey, AmazonKinesisConfig config)
            : this(accessKey, secretKey, null, config)
        {
        }

        public AmazonKinesisClient(string accessKey, string secretKey, string sessionToken, AmazonKinesisConfig config)
        {
            _accessKey = accessKey;
            _secretKey = secretKey;
            _sessionToken = sessionToken;
            _config = config ?? throw new ArgumentNullException(nameof(config));
        }

        public async Task<PutRecordResponse> PutRecordAsync(PutRecordRequest request, CancellationToken cancellationToken = default)
        {
            var body = new JObject
            {
                ["StreamName"] = request.StreamName,
                ["PartitionKey"] = request.PartitionKey,
                ["Data"] = Convert.ToBase64String(request.Data.ToArray()),
            };
            var reply = await SendAsync("PutRecord", body, cancellationToken).ConfigureAwait(false);
            // HttpStatusCode is fixed at OK for any success status, where the SDK takes it from
            // the actual HTTP response.
            return new PutRecordResponse
            {
                HttpStatusCode = HttpStatusCode.OK,
                SequenceNumber = (string)reply["SequenceNumber"],
                ShardId = (string)reply["ShardId"],
            };
        }

        public async Task<PutRecordsResponse> PutRecordsAsync(PutRecordsRequest request, CancellationToken cancellationToken = default)
        {
            var body = new JObject
            {
                ["StreamName"] = request.StreamName,
                ["Records"] = new JArray(request.Records.Select(i => new JObject
                {
                    ["PartitionKey"] = i.PartitionKey,
                    ["Data"] = Convert.ToBase64String(i.Data.ToArray()),
                })),
            };
            var reply = await SendAsync("PutRecords", body, cancellationToken).ConfigureAwait(false);
            return new PutRecordsResponse
            {
                HttpStatusCode = HttpStatusCode.OK,
                FailedRecordCount = (int?)reply["FailedRecordCount"] ?? 0,
                Records = ((JArray)reply["Records"] ?? new JArray()).Select(i => new PutRecordsResultEntry
                {
                    ErrorCode = (string)i["ErrorCode"],
                    ErrorMessage = (string)i["ErrorMessage"],
                    SequenceNumber = (string)i["SequenceNumber"],
                    ShardId = (string)i["ShardId"],
                }).ToList(),
            };
        }

        private async Task<JObject> SendAsync(string operation, JObject body, CancellationToken cancellationToken)
        {
            var region = _config.AuthenticationRegion ?? _config.RegionEndpoint?.SystemName ?? "us-east-1";
            var endpoint = new Uri(_config.ServiceURL ?? $"https://kinesis.{region}.amazonaws.com/");
            var payload = Encoding.UTF8.GetBytes(body.ToString(Newtonsoft.Json.Formatting.None));
            // The signing time comes straight from the local clock, where the SDK corrects for
            // clock skew once the service reports it.
            var now = DateTime.UtcNow;
            var amzDate = now.ToString("yyyyMMdd'T'HHmmss'Z'");
            var dateStamp = now.ToString("yyyyMMdd");
            var target = "Kinesis_20131202." + operation;

            using (var message = new HttpRequestMessage(HttpMethod.Post, endpoint))
            {
                message.Content = new ByteArrayContent(payload);
                message.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-amz-json-1.1");
                message.Headers.Add("X-Amz-Target", target);
                message.Headers.Add("X-Amz-Date", amzDate);
                if (!string.IsNullOrEmpty(_sessionToken))
                {
                    message.Headers.Add("X-Amz-Security-Token", _sessionToken);
                }

                // Signature Version 4 over host, content type, date and target.
                var signedHeaders = "content-type;host;x-amz-date;x-amz-target";
                var canonicalRequest = "POST\n" + endpoint.AbsolutePath + "\n\n" +
                    "content-type:application/x-amz-json-1.1\nhost:" + endpoint.Authority + "\nx-amz-date:" + amzDate + "\nx-amz-target:" + target + "\n\n" +
                    signedHeaders + "\n" + Hex(Sha256(payload));
                var scope = $"{dateStamp}/{region}/kinesis/aws4_request";
                var stringToSign = "AWS4-HMAC-SHA256\n" + amzDate + "\n" + scope + "\n" + Hex(Sha256(Encoding.UTF8.GetBytes(canonicalRequest)));
                var key = Hmac(Hmac(Hmac(Hmac(Encoding.UTF8.GetBytes("AWS4" + _secretKey), dateStamp), region), "kinesis"), "aws4_request");
                message.Headers.TryAddWithoutValidation("Authorization",
                    $"AWS4-HMAC-SHA256 Credential={_accessKey}/{scope}, SignedHeaders={signedHeaders}, Signature={Hex(Hmac(key, stringToSign))}");

                // Each request is sent exactly once, while the SDK retries throttling and server
                // errors with backoff before it throws.
                using (var response = await Http.SendAsync(message, cancellationToken).ConfigureAwait(false))
                {
                    var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    var reply = string.IsNullOrEmpty(text) ? new JObject() : JObject.Parse(text);
                    if (!response.IsSuccessStatusCode)
                    {
                        var code = ((string)reply["__type"] ?? response.StatusCode.ToString()).Split('#').Last();
                        // Every error comes out as AmazonKinesisException itself, carrying the
                        // code from __type, where the SDK throws the matching subclass such as
                        // ResourceNotFoundException or ProvisionedThroughputExceededException.
                        throw new AmazonKinesisException((string)reply["message"] ?? code,
                            (int)response.StatusCode < 500 ? ErrorType.Sender : ErrorType.Receiver, code, response.StatusCode);
                    }

                    return reply;
                }
            }
        }

        private static byte[] Sha256(byte[] data)
        {
            using (var sha = SHA256.Create())
            {
                return sha.ComputeHash(data);
            }
        }

        private static byte[] Hmac(byte[] key, string data)
        {
            using (var hmac = new HMACSHA256(key))
            {
                return hmac.ComputeHash(Encoding.UTF8.GetBytes(data));
            }
        }

        private static string Hex(byte[] data) => string.Concat(data.Select(i => i.ToString("x2")));

        public void Dispose()
        {
        }
    }

    public class AmazonKinesisException : AmazonServiceException
    {
        public AmazonKinesisException(string message, ErrorType errorType, string errorCode, HttpStatusCode statusCode)
            : base(message, errorType, errorCode, null, statusCode)
        {
        }
    }
}
