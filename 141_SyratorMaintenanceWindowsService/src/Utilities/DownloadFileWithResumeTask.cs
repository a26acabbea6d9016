/*
 * Downloads an upgrade package or patch into a temporary file, resuming from that file's current
 * length, checks its hash, and moves it to its destination. DownloadFileAsync validates paths and
 * starts DownloadFileInternalAsync, which sends one ranged request per call and calls itself again
 * after each 206 response until a 200 or 416 hands off to HandleDownloadCompleteCheckAsync. Every
 * outcome is reported by writing status and timestamps onto the shared Details object and raising
 * one of the events, so callers must subscribe before calling DownloadFileAsync. The fields below
 * carry state across the recursive calls of one instance.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using Syrator.Maintenance.WindowsService.Constants;
using Syrator.Maintenance.WindowsService.CustomEvents;
using Syrator.Maintenance.WindowsService.CustomExceptions;
using Syrator.Maintenance.WindowsService.Extensions;
using Syrator.Maintenance.WindowsService.Interfaces;
using Syrator.Maintenance.WindowsService.Models;

using Microsoft.Extensions.Logging;

using Pos.InStore.Maintenance.WindowsService.Persistence;

namespace Syrator.Maintenance.WindowsService.Utilities
{
    /// <summary>
    /// Represents a file download task.
    /// </summary>
    internal sealed class DownloadFileWithResumeTask : IDownloadFileWithResumeTask
    {
        /// <summary>
        /// Temporary-file length read at the start of each attempt; it is the byte offset requested
        /// and decides whether an exception counts as interrupted (over 0) or failed.
        /// </summary>
        private long _existingLengthBytes;

        private readonly IFileUtility _fileUtility;
        private readonly IFileValidator _fileValidator;

        /// <summary>
        /// Becomes true on the first 206 response and is never reset on this instance; it decides
        /// whether written content is appended or overwrites the temporary file.
        /// </summary>
        private bool _isMultipartDownload;

        private readonly ILogger _logger;
        private readonly IWebUtility _webUtility;
        /// <summary>
        /// Started only on a fresh attempt and left running across the recursive chunk requests, so
        /// the final speed summary covers the whole download.
        /// </summary>
        private Stopwatch _stopwatch;

        private readonly IPatchRepository _patchRepository;
        private readonly IAppConfig _appConfig;

        /// <summary>
        /// Settable after Create, which is why DownloadFileAsync re-checks the paths; the event
        /// helpers write Status, LastDownloadFailure and DownloadAttempts back onto this instance.
        /// </summary>
        public UpgradeDetails Details { get; set; }

        /// <summary>
        /// This and DownloadFileCompleted are raised with null as the EventArgs, so handlers must
        /// not dereference that argument.
        /// </summary>
        public event EventHandler DownloadFileCanceled;

        public event EventHandler DownloadFileCompleted;

        public event EventHandler<DownloadFailedEventArgs> DownloadFileFailed;

        public event EventHandler<DownloadHashMismatchEventArgs> DownloadFileHashMismatch;

        /// <summary>
        /// Raised only for a 503 response; DownloadFileFailed is not raised in that case even
        /// though Status becomes DownloadFailed.
        /// </summary>
        public event EventHandler<DownloadFailedEventArgs> DownloadFileServiceNotAvailable;

        /// <summary>
        /// Raised instead of DownloadFileFailed when an exception occurs while the temporary file
        /// already held bytes at the start of that attempt.
        /// </summary>
        public event EventHandler<DownloadInterruptedEventArgs> DownloadFileInterrupted;

        /// <summary>
        /// Raised for an unsigned patch in place of DownloadFileCompleted, after its hash has
        /// matched.
        /// </summary>
        public event EventHandler<Pos.InStore.Maintenance.WindowsService.CustomEvents.PatchVerificationFailedEventArgs> PatchVerificationFailed;

        /// <summary>
        /// Private so that instances come only from Create, which validates the details first.
        /// </summary>
        private DownloadFileWithResumeTask(ILogger logger, IFileUtility fileUtility, IWebUtility webUtility, UpgradeDetails details, IPatchRepository patchRepository, IFileValidator fileValidator, IAppConfig appConfig)
        {
            _logger = logger;
            _fileUtility = fileUtility;
            _webUtility = webUtility;
            _patchRepository = patchRepository;
            _fileValidator = fileValidator;
            _appConfig = appConfig;
            Details = details;
        }

        public static DownloadFileWithResumeTask Create(ILogger logger,
            IFileUtility fileUtility,
            IWebUtility webUtility,
            UpgradeDetails details,
            IPatchRepository patchRepository,
            IFileValidator fileValidator,
            IAppConfig appConfig)
        {
            // Patches are exempt from the Version requirement; anything else must have destination
            // path, package URL and version all non-blank.
            if (details == null ||
                string.IsNullOrWhiteSpace(details.DestinationPath) ||
                string.IsNullOrWhiteSpace(details.PackageUrl) ||
                !details.IsPatch() && string.IsNullOrWhiteSpace(details.Version))
            {
                throw new InvalidUpgradeDetailsException("Could not construct DownloadFileWithResumeTask with invalid upgrade details.");
            }

            return new DownloadFileWithResumeTask(logger, fileUtility, webUtility, details, patchRepository, fileValidator, appConfig);
        }

        /// <summary>
        /// Every call that finds cancellation also logs and raises DownloadFileCanceled, so callers
        /// return immediately on true to avoid raising it twice.
        /// </summary>
        private bool IsCancellationRequested(CancellationTokenSource cancellationTokenSource)
        {
            if (!cancellationTokenSource.IsCancellationRequested)
            {
                return false;
            }

            _logger.LogInformation("Download upgrade installer operation was canceled");
            OnDownloadCanceled();

            return true;
        }

        public async Task DownloadFileAsync(CancellationTokenSource cancellationTokenSource)
        {
            if (IsCancellationRequested(cancellationTokenSource))
            {
                return;
            }

            // Repeated here because Details can be replaced after Create; these exceptions are
            // thrown before any try block and so reach the caller rather than an event.
            if (string.IsNullOrWhiteSpace(Details.DestinationPath))
            {
                _logger.LogError("DestinationPath was NULL");
                throw new ArgumentNullException("DestinationPath was NULL");
            }

            // Only null is rejected; a blank URL fails later at new Uri inside the try and is
            // reported through DownloadFileFailed.
            if (Details.PackageUrl == null)
            {
                _logger.LogError("PackageUrl was NULL");
                throw new ArgumentNullException("PackageUrl was NULL");
            }

            // True marks the start of a new download so the overall stopwatch is restarted;
            // recursive chunk calls pass false.
            await DownloadFileInternalAsync(cancellationTokenSource, true);
        }

        private async Task DownloadFileInternalAsync(CancellationTokenSource cancellationTokenSource, bool isFreshDownloadAttempt)
        {
            if (IsCancellationRequested(cancellationTokenSource))
            {
                return;
            }

            if (isFreshDownloadAttempt)
            {
                _stopwatch = Stopwatch.StartNew();
            }

            try
            {
                // Reading the length each time makes every call resume where the file ends; for
                // example a 3,000,000-byte temporary file yields a request starting at offset
                // 3000000.
                _existingLengthBytes = _fileUtility.GetFileLengthBytes(Details.TempDestinationPath);

                Stopwatch stopwatch = Stopwatch.StartNew();

                // The recursive call for the next chunk runs inside this using block, so each
                // response is disposed only after all later chunks have returned.
                using (HttpResponseMessage response = await _webUtility.GetResponseAsync(
                    new Uri(Details.PackageUrl),
                    _existingLengthBytes).ConfigureAwait(false))
                {
                    // Thrown deliberately so the catch below turns a missing response into a
                    // failed or interrupted event.
                    if (response == null)
                    {
                        throw new NullReferenceException("HttpResponseMessage was NULL");
                    }

                    if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
                    {
                        _logger.LogError("Failed to download " + Details.PackageUrl +
                                         ", download file service is not available.");

                        Details.LastDownloadFailure = DateTime.Now;
                        Details.Status = DownloadStatus.DownloadFailed;

                        // The message names the proxy when configuration routes downloads through
                        // it, otherwise the service.
                        var service = _appConfig.UseProxyForDownload ? "Proxy" : "Service";
                        var downloadDetails = new DownloadFailedEventArgs(Details.Clone(), $"{service} is not available");

                        DownloadFileServiceNotAvailable?.Invoke(this, downloadDetails);
                        return;
                    }
                    else
                    {
                        // Checked again because the request may have taken long enough for
                        // cancellation to arrive meanwhile.
                        if (IsCancellationRequested(cancellationTokenSource))
                        {
                            return;
                        }

                        _logger.LogDebug("Address: " + Details.PackageUrl + " and Response code: " +
                                         string.Format("{0} and isMultipartDownload? {1}", response.StatusCode.ToString(),
                                             _isMultipartDownload));

                        // A full response: content overwrites the temporary file unless a 206 was
                        // seen earlier on this instance, in which case it is appended.
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            await WriteHttpContentToFileAsync(response.Content, _isMultipartDownload).ConfigureAwait(false);
                            await HandleDownloadCompleteCheckAsync().ConfigureAwait(false);
                        }
                        else if (response.StatusCode == HttpStatusCode.RequestedRangeNotSatisfiable)
                        {
                            await HandleDownloadCompleteCheckAsync().ConfigureAwait(false);
                        }
                        else if (response.StatusCode == HttpStatusCode.PartialContent)
                        {
                            _isMultipartDownload = true;

                            // Read before the body is written, so it covers the time from sending
                            // the request until the response arrives.
                            double secondsElapsed = stopwatch.Elapsed.TotalSeconds;
                            await WriteHttpContentToFileAsync(response.Content, _isMultipartDownload).ConfigureAwait(false);
                            long currentChunkBytes = _fileUtility.GetFileLengthBytes(Details.TempDestinationPath) - _existingLengthBytes;
                            // Integer KB first, then divided by seconds: 1,572,864 new bytes over
                            // 2.0 seconds gives 1536 / 2.0 = 768 KB/s; zero seconds yields
                            // Infinity rather than an exception.
                            double speedKilobytesPerSecond = currentChunkBytes / 1024 / secondsElapsed;
                            string additionalMessage = $"Downloaded actual chunk {currentChunkBytes / 1024:N1} KB in {secondsElapsed:N1} seconds, average speed {speedKilobytesPerSecond:N1} KB/s ";

                            _logger.LogDebug(
                                $"Downloaded requested chunk from {_existingLengthBytes} to {_existingLengthBytes + _webUtility.ChunkSizeBytes}. " +
                                additionalMessage);

                            // Recursion continues until the server answers with something other
                            // than 206; every level runs its own try, so an exception is handled
                            // at the level that hit it.
                            await DownloadFileInternalAsync(cancellationTokenSource, false).ConfigureAwait(false);
                        }
                        else
                        {
                            // DownloadAttempts is only read here and reset on completion; this
                            // class never increments it.
                            var failureMessage = $"Failed to download {Details.PackageUrl}, status code: {response.StatusCode}, count {Details.DownloadAttempts}";

                            _logger.LogWarning(failureMessage);

                            OnDownloadFailed(failureMessage);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Also catches exceptions from HandleDownloadCompleteCheckAsync and from event
                // handlers, such as a failed hash download or file move.
                var failureMessage = "Failed to download " + Details.DestinationPath + " due to an exception.";
                _logger.LogError(e, failureMessage);

                // The offset belongs to the current attempt: an error on a later chunk reports the
                // bytes already held, while an error on the first request of an empty file reports
                // a plain failure.
                if (_existingLengthBytes > 0)
                {
                    OnDownloadInterrupted($"{_existingLengthBytes} bytes had been downloaded but " +
                        failureMessage + " Exception Message: " + e.Message);
                }
                else
                {
                    OnDownloadFailed(failureMessage + " Exception Message: " + e.Message);
                }
            }
        }

        private async Task WriteHttpContentToFileAsync(HttpContent content, bool isMultipartDownload)
        {
            var appendFileContents = isMultipartDownload;

            using (var stream = await content.ReadAsStreamAsync().ConfigureAwait(false))
            {
                _fileUtility.WriteToFile(Details.TempDestinationPath, stream, appendFileContents);
            }
        }

        private async Task HandleDownloadCompleteCheckAsync()
        {
            // Uses the full file length against the overall stopwatch: 10,485,760 bytes in 20
            // seconds gives 10240 KB and 512 KB/s.
            long fileLengthBytes = _fileUtility.GetFileLengthBytes(Details.TempDestinationPath);
            double secondsElapsed = _stopwatch.Elapsed.TotalSeconds;
            double speedKilobytesPerSecond = fileLengthBytes / 1024 / secondsElapsed;
            string downloadSpeedSummary = $"Downloaded {fileLengthBytes / 1024:N1} KB in {secondsElapsed:N1} seconds, average speed {speedKilobytesPerSecond:N1} KB/s ";

            string expectedHash;
            string actualHash;

            if (!Details.IsPatch())
            {
                // The hash file's location is derived from the package's absolute URL, and its
                // text is the expected value.
                var hashFilePath = _fileUtility.GetHashFileName(new Uri(Details.PackageUrl).AbsoluteUri);
                expectedHash = await _webUtility.DownloadStringAsync(hashFilePath);
                actualHash = _fileUtility.CalculateHash(Details.TempDestinationPath, false);
            }
            else
            {
                // Patches are named with the hash as the filename
                expectedHash = _fileUtility.GetFileNameWithoutPathAndExtension(Details.PackageUrl);
                actualHash = _fileUtility.CalculateHash(Details.TempDestinationPath, true);
            }

            // Environment.NewLine is removed from the expected value only and case is ignored; a
            // null expected value throws here and is reported by the caller's catch.
            if (!string.Equals(expectedHash.Replace(Environment.NewLine, ""), actualHash, StringComparison.InvariantCultureIgnoreCase))
            {
                var hashErrorMessage = $"Calculated hash {actualHash} for {Details.TempDestinationPath} doesn't match expected hash {expectedHash}. ";

                _logger.LogWarning(hashErrorMessage + downloadSpeedSummary);

                // The temporary file is left in place, and Status becomes DownloadHashMismatch.
                OnDownloadFileHashMismatch(hashErrorMessage);
            }
            else
            {
                _logger.LogInformation("Successfully downloaded " + Details.TempDestinationPath + ". " + downloadSpeedSummary);

                if (Details.IsPatch())
                {
                    // Install-immediately requests are passed on as PatchingNeededImmediately;
                    // otherwise PatchingNeeded is used.
                    var messageType = PatchMessageType.PatchingNeeded;

                    if (Details.InstallImmediatelyAfterDownload)
                    {
                        messageType = PatchMessageType.PatchingNeededImmediately;
                    }

                    // The signature is checked only after the hash has matched.
                    if (_fileValidator.IsFileCodeSigned(Details.TempDestinationPath))
                    {
                        _patchRepository.MovePatchFile(Details.TempDestinationPath, Details.DestinationPath, true, messageType);
                    }
                    else
                    {
                        var message = $"Signature verification failed for {Details.TempDestinationPath}.";
                        _logger.LogError(message);

                        OnPatchVerificationFailed(Details.PatchId, message);

                        // The file is still moved, with false instead of true, and the method
                        // returns without raising DownloadFileCompleted or changing Status.
                        _patchRepository.MovePatchFile(Details.TempDestinationPath, Details.DestinationPath, false, messageType);
                        return;
                    }
                }
                else
                {
                    // Non-patch packages are moved without a signature check once the hash
                    // matches.
                    _fileUtility.MoveFile(Details.TempDestinationPath, Details.DestinationPath);
                }

                OnDownloadCompleted();
            }
        }

        private void OnPatchVerificationFailed(long patchId, string message)
        {
            var e = new Pos.InStore.Maintenance.WindowsService.CustomEvents.PatchVerificationFailedEventArgs(patchId, message);
            PatchVerificationFailed?.Invoke(this, e);
        }

        private void OnDownloadCanceled()
        {
            // Cancellation records a failure timestamp like other failures, so callers see when
            // the attempt stopped.
            Details.LastDownloadFailure = DateTime.Now;
            Details.Status = DownloadStatus.DownloadCanceled;

            DownloadFileCanceled?.Invoke(this, null);
        }

        private void OnDownloadCompleted()
        {
            // Success clears the failure timestamp and attempt count so later runs start from a
            // clean record.
            Details.LastDownloadFailure = null;
            Details.DownloadAttempts = 0;
            Details.Status = DownloadStatus.DownloadCompleted;

            DownloadFileCompleted?.Invoke(this, null);
        }

        private void OnDownloadFailed(string message)
        {
            Details.LastDownloadFailure = DateTime.Now;
            Details.Status = DownloadStatus.DownloadFailed;

            // Handlers receive the result of Details.Clone() rather than the Details instance this
            // task keeps updating.
            var args = new DownloadFailedEventArgs(Details.Clone(), message);
            DownloadFileFailed?.Invoke(this, args);
        }

        private void OnDownloadFileHashMismatch(string message)
        {
            Details.LastDownloadFailure = DateTime.Now;
            Details.Status = DownloadStatus.DownloadHashMismatch;

            var args = new DownloadHashMismatchEventArgs(Details.Clone(), message);
            DownloadFileHashMismatch?.Invoke(this, args);
        }

        private void OnDownloadInterrupted(string message)
        {
            // Unlike the failed and mismatch cases, LastDownloadFailure is left unchanged here.
            Details.Status = DownloadStatus.DownloadInterrupted;

            var args = new DownloadInterruptedEventArgs(Details.Clone(), message);
            DownloadFileInterrupted?.Invoke(this, args);
        }
    }
}
