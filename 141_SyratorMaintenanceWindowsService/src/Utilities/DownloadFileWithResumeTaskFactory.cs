/*
 * Holds the services a download task needs, received once through the constructor, and passes them
 * with each caller's UpgradeDetails to DownloadFileWithResumeTask.Create, so every call returns a
 * fresh task with its own resume state.
 */
using Syrator.Maintenance.WindowsService.Interfaces;
using Syrator.Maintenance.WindowsService.Models;
using Microsoft.Extensions.Logging;
using Pos.InStore.Maintenance.WindowsService.Persistence;

namespace Syrator.Maintenance.WindowsService.Utilities
{
    internal class DownloadFileWithResumeTaskFactory : IDownloadFileWithResumeTaskFactory
    {
        private readonly IFileUtility _fileUtility;
        /// <summary>
        /// Typed as ILogger&lt;DownloadFileWithResumeTask&gt; so log entries are categorised under
        /// the task class, then passed on where Create expects a plain ILogger.
        /// </summary>
        private readonly ILogger<DownloadFileWithResumeTask> _logger;
        private readonly IWebUtility _webUtility;
        private readonly IPatchRepository _patchRepository;
        private readonly IFileValidator _fileValidator;
        private readonly IAppConfig _appConfig;

        public DownloadFileWithResumeTaskFactory(ILogger<DownloadFileWithResumeTask> logger,
            IFileUtility fileUtility,
            IWebUtility webUtility,
            IPatchRepository patchRepository,
            IFileValidator fileValidator,
            IAppConfig appConfig)
        {
            _logger = logger;
            _fileUtility = fileUtility;
            _webUtility = webUtility;
            _patchRepository = patchRepository;
            _fileValidator = fileValidator;
            _appConfig = appConfig;
        }

        public IDownloadFileWithResumeTask Create(UpgradeDetails details)
        {
            // Validation happens in Create, so null or incomplete details throw
            // InvalidUpgradeDetailsException here rather than when the download starts.
            return DownloadFileWithResumeTask.Create(_logger, _fileUtility, _webUtility, details, _patchRepository, _fileValidator, _appConfig);
        }
    }
}
