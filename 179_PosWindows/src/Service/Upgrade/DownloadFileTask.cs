using System;
using System.ComponentModel;
using System.Net;
using Microsoft.Extensions.Logging;

namespace Pos.Windows.Service.Upgrade
{
    /// <summary>
    /// Downloads one file at a time in the background and raises DownloadFileCompleted when the
    /// download ends, with the error or the cancellation in the event arguments.
    /// </summary>
    public class DownloadFileTask : IDisposable
    {
        private readonly ILogger<DownloadFileTask> _logger;
        private readonly WebClient _webClient = new WebClient();

        public DownloadFileTask(ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory.CreateLogger<DownloadFileTask>();
            _webClient.DownloadFileCompleted += (sender, e) => DownloadFileCompleted?.Invoke(this, e);
        }

        public event AsyncCompletedEventHandler DownloadFileCompleted;

        public void DownloadFileAsync(Uri sourcePath, string destinationPath, object userToken)
        {
            _logger.LogDebug("Downloading {Source} to {Destination}", sourcePath, destinationPath);
            _webClient.DownloadFileAsync(sourcePath, destinationPath, userToken);
        }

        /// <summary>
        /// Stops the running download; DownloadFileCompleted then reports it as cancelled.
        /// </summary>
        public void CancelAsync()
        {
            _webClient.CancelAsync();
        }

        public void Dispose()
        {
            _webClient.CancelAsync();
            _webClient.Dispose();
        }
    }
}
