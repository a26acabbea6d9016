/*
 * Persists upload status records as a JSON array in one file with a fixed relative name, so the
 * path resolves against the process's current directory. Reads and writes go through IFileService,
 * and every failure is logged and swallowed instead of thrown.
 */
using Syrator.InStore.Logging.FileUploader.Services;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrator.InStore.Logging.FileUploader.Data
{
    public class UploadStatusRepository : IUploadStatusRepository
    {
        private const string FileName = "Syrator.Logging.FileUploader.S3.dat";

        private readonly IFileService _fileService;
        private readonly ILogger<UploadStatusRepository> _logger;

        public UploadStatusRepository(IFileService fileService, ILogger<UploadStatusRepository> logger)
        {
            _fileService = fileService ?? throw new ArgumentNullException(nameof(fileService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public List<UploadStatus> GetUploadStatuses()
        {
            try
            {
                // A missing file yields an empty list; a file holding JSON null makes ToList
                // throw, which lands in the catch and also yields an empty list.
                return !_fileService.Exists(FileName)
                    ? new List<UploadStatus>()
                    : JsonConvert.DeserializeObject<IEnumerable<UploadStatus>>(_fileService.ReadAllText(FileName)).ToList();
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"Error accessing {FileName}.");
            }

            return new List<UploadStatus>();
        }

        public void SaveUploadStatuses(IEnumerable<UploadStatus> uploadStatuses)
        {
            try
            {
                var jsonText = JsonConvert.SerializeObject(uploadStatuses);
                // Overwrites the whole file each time; on failure the error is only logged, so
                // callers never see it.
                _fileService.WriteAllText(FileName, jsonText);
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"Error accessing {FileName}.");
            }
        }
    }
}
