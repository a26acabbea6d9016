/*
 * Settings for the uploader with their defaults, bound from configuration and checked by Validate
 * after binding.
 */
using Syrator.Extensions.Configuration;

namespace Syrator.InStore.Logging.FileUploader
{
    public class FileUploaderOptions
    {
        /// <summary>
        /// Group 1 must capture eight digits, which the monitor parses as a yyyyMMdd file date; the
        /// default also expects a five-digit group before the extension.
        /// </summary>
        public string FileNameRegexPattern { get; set; } = ".*-(\\d{8})-(\\d{5}).log";

        public int FolderMonitoringIntervalSeconds { get; set; } = 3600;

        public int FileUploadingIntervalSeconds { get; set; } = 30;

        /// <summary>
        /// Default is 100 MiB (100 × 1024 × 1024 bytes).
        /// </summary>
        public long MaxFileSize { get; set; } = 104857600;

        /// <summary>
        /// No default, so Validate fails unless configuration supplies a bucket.
        /// </summary>
        public string S3BucketName { get; set; }

        public string SystemName { get; set; } = "InStoreClientLogging";

        /// <summary>
        /// Checks in order and throws ConfigurationException at the first failure; each interval
        /// and the size must be positive, and each string non-blank.
        /// </summary>
        public void Validate()
        {
            if (string.IsNullOrWhiteSpace(FileNameRegexPattern))
            {
                throw new ConfigurationException("A value for FileNameRegexPattern must be provided.");
            }
            if (FolderMonitoringIntervalSeconds <= 0)
            {
                throw new ConfigurationException("A value for FolderMonitoringInterval must be provided.");
            }
            if (FileUploadingIntervalSeconds <= 0)
            {
                throw new ConfigurationException("A value for FileUploadingIntervalSeconds must be provided.");
            }
            if (MaxFileSize <= 0)
            {
                throw new ConfigurationException("A value for MaxFileSize must be provided.");
            }
            if (string.IsNullOrWhiteSpace(S3BucketName))
            {
                throw new ConfigurationException("A value for S3BucketName must be provided.");
            }
            if (string.IsNullOrWhiteSpace(SystemName))
            {
                throw new ConfigurationException("A value for SystemName must be provided.");
            }
        }
    }
}
