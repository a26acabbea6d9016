using Amazon.S3;
using Amazon.S3.Model;
using Amazon.S3.Transfer;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Syrator.InStore.Logging.Persistence.Data
{
    /// <summary>
    /// Implementation of S3 Repository
    /// </summary>
    public class S3Repository : IS3Repository
    {
        private readonly IAmazonS3 _amazonS3Client;
        private readonly string _bucketName;
        private readonly ILogger<S3Repository> _logger;
        private readonly ITransferUtility _nonProxyTransferUtility;
        private ITransferUtility _proxyTransferUtility;

        /// <summary>
        /// Create an instance of S3Repository
        /// </summary>
        /// <param name="amazonS3Client">S3 Client for interacting wth S3.</param>
        /// <param name="transferUtility">TransferUtility supports non-proxied upload</param>
        /// <param name="proxyTransferUtility">TransferUtility supports proxied upload</param>
        /// <param name="bucketName">S3 Bucket name for the system where the logs will be stored.</param>
        /// <param name="logger">Logs diagnostics info</param>
        public S3Repository(
            IAmazonS3 amazonS3Client, 
            ITransferUtility transferUtility,
            ITransferUtility proxyTransferUtility,
            string bucketName, 
            ILogger<S3Repository> logger)
        {
            _amazonS3Client = amazonS3Client ?? throw new ArgumentNullException(nameof(amazonS3Client));
            // May be null; null means uploads go only through the proxy utility.
            _nonProxyTransferUtility = transferUtility;
            _proxyTransferUtility = proxyTransferUtility ?? throw new ArgumentNullException(nameof(proxyTransferUtility));

            // The exception message is the bucket value rather than the parameter name.
            if (string.IsNullOrEmpty(bucketName))
                throw new ArgumentException(bucketName);

            _bucketName = bucketName;
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Copies an s3 object to a new key.
        /// </summary>
        /// <param name="key">S3 Bucket object key.</param>
        /// <param name="copyKey">New copy key.</param>
        /// <returns>True: if copied successfully. Otherwise false.</returns>
        public async Task<bool> CopyAsync(string key, string copyKey)
        {
            _logger.LogDebug("Copy S3 object: key={Key}, bucket={Bucket}, copy={Copy}", key, _bucketName, copyKey);
            try
            {
                var copyObjectRequest = new CopyObjectRequest
                {
                    SourceBucket = _bucketName,
                    SourceKey = key,
                    DestinationBucket = _bucketName,
                    DestinationKey = copyKey
                };
                await _amazonS3Client.CopyObjectAsync(copyObjectRequest);
                return true;
            }
            catch (AmazonS3Exception e)
            {
                _logger.LogError(e, "Failed to copy S3 object: statusCode={StatusCode}, key={Key}, bucket={Bucket}, copy={Copy}", e.StatusCode, key, _bucketName, copyKey);
                return false;
            }
        }

        /// <summary>
        /// Get list of all S3 Object keys starting with a specific prefix
        /// </summary>
        /// <param name="prefix"></param>
        /// <returns>
        /// List of S3 Object keys.
        /// </returns>
        public async Task<List<string>> GetObjectKeysAsync(string prefix)
        {
            _logger.LogDebug("Listing S3 objects: bucket={Bucket}, prefix={Prefix}", _bucketName, prefix);
            var keys = new List<string>();
            try
            {
                var request = new ListObjectsV2Request
                {
                    BucketName = _bucketName,
                    Prefix = prefix
                };

                ListObjectsV2Response response;
                do
                {
                    response = await _amazonS3Client.ListObjectsV2Async(request);
                    _logger.LogDebug("{count} object keys retrieved", response.S3Objects.Count);
                    // Keys ending in "/" are folder placeholders and are skipped.
                    keys.AddRange(response.S3Objects.Select(x => x.Key).Where(k => !k.EndsWith("/")));
                    _logger.LogDebug("Continuation token: {token}", response.NextContinuationToken);
                    // Paging continues with the continuation token until the response is no longer
                    // truncated.
                    request.ContinuationToken = response.NextContinuationToken;
                }
                while (response.IsTruncated);
            }
            catch (AmazonS3Exception e)
            {
                // On failure the keys gathered so far are returned, so callers cannot tell a
                // partial list from a complete one.
                _logger.LogError(e, "Failed to list S3 objects: statusCode={StatusCode}, bucket={Bucket}, prefix={Prefix}", e.StatusCode, _bucketName, prefix);
            }
            return keys;
        }

        /// <summary>
        /// Replace the S3 object at the specified S# key with the an object created by the specified entity serializer in a multi-part fashion.
        /// Serializes and replaces/inserts the object in S3 along with compression and chunking.
        /// </summary>
        /// <param name="key">S3 Bucket object key.</param>
        /// <param name="entitySerializer">Serialized Entity.</param>
        /// <returns>True: when data is put to S3 successfully. Otherwise false.</returns>
        public async Task<bool> MultiPartPutAsync(string key, Func<Stream> entitySerializer)
        {
            _logger.LogDebug("Upsert S3 object: key=" + key + ", bucket=" + _bucketName + " with" + (_nonProxyTransferUtility != null ? " and without proxy" : " only proxy."));
            using (var s3Stream = entitySerializer.Invoke())
            using (var memoryStream = new MemoryStream())
            {
                var failedAttemptMessage = "Failed to upsert S3 object without proxy. Retrying to upload the object with proxy: key=" + key + ", bucket=" + _bucketName;
                try
                {
                    // The serializer's stream must be seekable. This buffers a copy before the
                    // direct attempt, which may consume the original stream.
                    s3Stream.Seek(0, SeekOrigin.Begin);
                    // The buffered copy is rewound before the proxy upload, which reads from
                    // this copy.
                    s3Stream.CopyTo(memoryStream);
                    s3Stream.Seek(0, SeekOrigin.Begin);
                    // Without a direct utility the code falls through to the proxy upload with no
                    // error logged.
                    if (_nonProxyTransferUtility != null)
                    {
                        await _nonProxyTransferUtility.UploadAsync(s3Stream, _bucketName, key);
                        _logger.LogInformation("Upsert S3 object successfully (non-proxy): key=" + key + ", bucket=" + _bucketName);
                        return true;
                    }
                }
                catch (AmazonS3Exception ex)
                {
                    _logger.LogError(ex, failedAttemptMessage + $", StatusCode={ex.StatusCode}");
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, failedAttemptMessage);
                }

                // Reached after the direct attempt fails or when no direct utility exists.
                // Failures other than AmazonS3Exception here propagate to the caller.
                try
                {
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    await _proxyTransferUtility.UploadAsync(memoryStream, _bucketName, key);
                    _logger.LogDebug("Upsert S3 object successfully with proxy: key=" + key + ", bucket=" + _bucketName);
                    return true;
                }
                catch (AmazonS3Exception ex)
                {
                    _logger.LogError(ex, $"Failed to upsert S3 object with proxy: key={key}, bucket={_bucketName}, StatusCode={ex.StatusCode}");
                    return false;
                }
            }
        }
    }
}
