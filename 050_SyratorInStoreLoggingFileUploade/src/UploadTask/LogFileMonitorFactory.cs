/*
 * Builds LogFileMonitor instances from the injected services, adding only the per-monitor
 * location, terminal, application name and folder. Every monitor it creates receives the same file
 * service, upload status service and upload queue, so starting or stopping any one of them starts
 * or stops that shared queue.
 */
using Syrator.InStore.Logging.FileUploader.Services;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;

namespace Syrator.InStore.Logging.FileUploader.UploadTask
{
    public class LogFileMonitorFactory : ILogFileMonitorFactory
    {
        private readonly IFileService _fileService;
        private readonly ILoggerFactory _loggerFactory;
        private readonly IOptions<FileUploaderOptions> _options;
        private readonly IUploadStatusService _uploadStatusService;
        private readonly IUploadTaskFactory _uploadTaskFactory;
        private readonly IFileUploadingService _fileUploadingService;

        public LogFileMonitorFactory(
            IFileService fileService,
            ILoggerFactory loggerFactory,
            IOptions<FileUploaderOptions> options,
            IUploadStatusService uploadStatusService,
            IUploadTaskFactory uploadTaskFactory,
            IFileUploadingService fileUploadingService)
        {
            _fileService = fileService ?? throw new ArgumentNullException(nameof(fileService));
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _options = options ?? throw new ArgumentNullException(nameof(options));
            _uploadStatusService = uploadStatusService ?? throw new ArgumentNullException(nameof(uploadStatusService));
            _uploadTaskFactory = uploadTaskFactory ?? throw new ArgumentNullException(nameof(uploadTaskFactory));
            _fileUploadingService = fileUploadingService ?? throw new ArgumentNullException(nameof(fileUploadingService));
        }

        public ILogFileMonitor Create(Guid locationId, int terminalId, string applicationName, string logFileFolder)
        {
            // Options are read here and handed over as a plain object, and each monitor gets its
            // own typed logger. Argument checks run in the monitor's constructor and throw from
            // this call.
            return new LogFileMonitor(locationId, terminalId, applicationName, logFileFolder, _fileService, _loggerFactory.CreateLogger<LogFileMonitor>(), _options.Value,
                                      _uploadStatusService, _fileUploadingService);
        }
    }
}
