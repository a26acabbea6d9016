/*
 * Performs one upload of a queued log file to S3 through the persistence service and records
 * success in the upload status service. The file is sent under its bare name with the location,
 * terminal, file date and application name, and its content is supplied through a callback that
 * opens a read stream. A false result is logged and returned; exceptions from the upload are not
 * caught here and reach the queue's timer handler.
 */
using Syrator.InStore.Logging.FileUploader.Services;
using Syrator.InStore.Logging.Persistence.Services;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Syrator.InStore.Logging.FileUploader.UploadTask
{
    public class UploadTask : IUploadTask
    {
        private readonly IFileService _fileService;

        private readonly ILogger<UploadTask> _logger;

        private readonly IS3LoggingPersistenceService _s3LoggingPersistenceService;

        private readonly IUploadStatusService _uploadStatusService;

        private readonly LogFile _logFile;

        public UploadTask(
            LogFile logFile,
            IS3LoggingPersistenceService s3LoggingPersistenceService,
            IFileService fileService,
            IUploadStatusService uploadStatusService,
            ILogger<UploadTask> logger)
        {
            _logFile = logFile ?? throw new ArgumentNullException(nameof(logFile));
            _s3LoggingPersistenceService = s3LoggingPersistenceService ?? throw new ArgumentNullException(nameof(s3LoggingPersistenceService));
            _fileService = fileService ?? throw new ArgumentNullException(nameof(fileService));
            _uploadStatusService = uploadStatusService ?? throw new ArgumentNullException(nameof(uploadStatusService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public async Task<bool> ExecuteAsync()
        {
            var fileName = Path.GetFileName(_logFile.FilePath);
            // Passing a factory instead of a stream lets the persistence service open the file
            // when it needs the content.
            var fileUploaded = await _s3LoggingPersistenceService.MultiPartPutAsync(_logFile.LocationId, _logFile.TerminalId, _logFile.FileDate, _logFile.ApplicationName,
                                                                                          fileName,
                                                                                          () => _fileService.GetStream(_logFile.FilePath));

            if (fileUploaded)
            {
                // Records the hash computed at scan time, so later scans skip the file only while
                // its content still matches.
                _uploadStatusService.MarkAsUploaded(fileName, _logFile.FileHash, DateTime.Now);
                _logger.LogDebug("Upload successful. File: {Path}, Hash: {Hash}", _logFile.FilePath, _logFile.FileHash);
            }
            else
            {
                _logger.LogDebug("Upload failed. File: {Path}, Hash: {Hash}", _logFile.FilePath, _logFile.FileHash);
            }

            return fileUploaded;
        }
    }
}
