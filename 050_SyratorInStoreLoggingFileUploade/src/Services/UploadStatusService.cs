/*
 * Keeps an in-memory list of uploaded files, loaded from the repository at construction and saved
 * back after each new upload, all under one lock. Entries expire on a sliding basis: a hit in
 * IsFileUploaded refreshes its timestamp, and MarkAsUploaded drops entries not seen within the
 * time to live.
 */
using Syrator.InStore.Logging.FileUploader.Data;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrator.InStore.Logging.FileUploader.Services
{
    public class UploadStatusService : IUploadStatusService
    {
        private readonly object _lock;
        private List<UploadStatus> _uploadStatuses;
        private readonly IUploadStatusRepository _uploadStatusRepository;
        private readonly IOptions<FileUploaderOptions> _options;
        /// <summary>
        /// The time to live is this multiple of FolderMonitoringIntervalSeconds; with the default
        /// 3600 seconds that is 82,800 seconds, or 23 hours.
        /// </summary>
        private const int _uploadStatusTtlMultiplier = 23;

        public UploadStatusService(IUploadStatusRepository uploadStatusRepository, IOptions<FileUploaderOptions> options)
        {
            _uploadStatusRepository = uploadStatusRepository ?? throw new ArgumentNullException(nameof(uploadStatusRepository));
            _options = options ?? throw new ArgumentNullException(nameof(options));
            _lock = new object();

            _uploadStatuses = _uploadStatusRepository.GetUploadStatuses();
            
            // Loaded entries restart their clock, so after a restart each one survives at least a
            // full time to live before pruning.
            foreach (var uploadStatus in _uploadStatuses)
            {
                uploadStatus.Timestamp = DateTime.Now;
            }
        }

        public bool IsFileUploaded(string fileName, string fileHash)
        {
            lock (_lock)
            {
                // Both name and hash must match, so a file rewritten under the same name counts as
                // not uploaded.
                var uploadStatus = _uploadStatuses.FirstOrDefault(x => x.FileName == fileName && x.FileHash == fileHash);

                if (uploadStatus != null)
                {
                    uploadStatus.Timestamp = DateTime.Now;
                    return true;
                }

                return false;
            }
        }

        public void MarkAsUploaded(string fileName, string fileHash, DateTime fileDate)
        {
            lock (_lock)
            {
                // Matched by name only; an existing entry takes the new hash and keeps its
                // timestamp.
                var uploadStatus = _uploadStatuses.FirstOrDefault(x => x.FileName == fileName);

                if (uploadStatus != null)
                {
                    uploadStatus.FileHash = fileHash;
                }
                else
                {
                    _uploadStatuses.Add(new UploadStatus(fileName, fileHash, DateTime.Now));
                }

                // remove expired uploaded statuses
                var uploadStatuses = _uploadStatuses.Where(i =>
                    i.Timestamp + TimeSpan.FromSeconds(_options.Value.FolderMonitoringIntervalSeconds * _uploadStatusTtlMultiplier) > DateTime.Now).ToList();

                _uploadStatuses = uploadStatuses;
                _uploadStatusRepository.SaveUploadStatuses(uploadStatuses);
            }
        }
    }
}
