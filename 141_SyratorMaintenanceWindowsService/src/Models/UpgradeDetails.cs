using System;
using System.Collections.Generic;
using System.IO;
using Syrator.Maintenance.WindowsService.Constants;
using Syrator.UpgradeService.Common.Models;
using DownloadStatus = Syrator.Maintenance.WindowsService.Constants.DownloadStatus;

namespace Syrator.Maintenance.WindowsService.Models
{
    /// <summary>
    /// Represents a Upgrade Details model. This model is used both internally and for serialization to the file system as a metadata file.
    /// </summary>
    public class UpgradeDetails
    {
        private const int DownloadRetryIntervalInHours = 6;
        private const int SecondsPerHour = 3600;
        private const int PatchDownloadRetryIntervalInMinutes = 4;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpgradeDetails"/> class.
        /// </summary>
        public UpgradeDetails() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpgradeDetails"/> class.
        /// </summary>
        /// <param name="patchId">The patch identifier.</param>
        /// <param name="packageUrl">The package URL.</param>
        /// <param name="destinationPath">The destination path.</param>
        /// <param name="terminalType">Type of the terminal software.</param>
        /// <param name="version">The version.</param>
        /// <param name="filenames">A list of filenames in the current patch archive.</param>
        /// <param name="description">A user-defined sensible description of the patch archive.</param>
        /// <param name="parsedFileName">The originally parsed name of the patch file (without path).</param>
        /// <param name="isActive">Bool value to determine if we should apply this upgrade to the store.</param>
        /// <param name="creationTime">The <see cref="DateTime"/> that this patch was created at.</param>
        /// <param name="isLocationGroupSpecific">Is a location or group specific patch.</param>
        /// <param name="locations">Locations to apply this upgrade to.</param>
        /// <param name="groups">Groups to apply this upgrade to.</param>
        /// <param name="installImmediatelyAfterDownload">Force installation of the thumbprint after download.</param>
        public UpgradeDetails(long patchId, string packageUrl, string destinationPath,
            TerminalSoftwareType terminalType, string version, List<string> filenames, string description, string parsedFileName, bool isActive, DateTimeOffset creationTime, bool isLocationGroupSpecific, List<Guid> locations, List<Guid> groups, bool installImmediatelyAfterDownload)
        {
            PatchId = patchId;
            DestinationPath = destinationPath;
            // Patches always start eligible without a daily window, so DailyDownloadWindow stays
            // null and InDownloadWindow returns false for them.
            DownloadImmediately = true; // note: patch must be downloaded immediately
            InstallImmediatelyAfterDownload = installImmediatelyAfterDownload;
            PackageUrl = packageUrl;
            Status = DownloadStatus.Idle;
            // The download is written to this ".part" sibling first; IsFilePartiallyDownloaded
            // checks for it to tell that a download was interrupted.
            TempDestinationPath = DestinationPath + ".part";
            TerminalType = terminalType;
            Version = version;
            FileNames = filenames;
            PatchDescription = description;
            PatchFileName = parsedFileName;
            IsActive = isActive;
            PatchCreationTime = creationTime;
            IsLocationGroupSpecific = isLocationGroupSpecific;
            LocationIds = locations;
            GroupIds = groups;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpgradeDetails"/> class.
        /// </summary>
        /// <param name="packageUrl">The package URL.</param>
        /// <param name="destinationPath">The destination path.</param>
        /// <param name="terminalType">Type of the terminal software.</param>
        /// <param name="version">The version.</param>
        /// <param name="downloadNow">If <c>true</c> download will be attempted immediately.</param>
        /// <param name="dailyDownloadWindow">The daily download window.</param>
        /// <param name="installImmediatelyAfterDownload">Override directive to force installation of artifact.</param>
        public UpgradeDetails(string packageUrl, string destinationPath, TerminalSoftwareType terminalType, string version, bool downloadNow, TimeRange dailyDownloadWindow, bool installImmediatelyAfterDownload = false)
        {
            DailyDownloadWindow = dailyDownloadWindow;
            DestinationPath = destinationPath;
            DownloadImmediately = downloadNow;
            InstallImmediatelyAfterDownload = installImmediatelyAfterDownload;
            PackageUrl = packageUrl;
            Status = DownloadStatus.Idle;
            // Derived once from the destination; changing DestinationPath later does not update
            // this path.
            TempDestinationPath = DestinationPath + ".part";
            TerminalType = terminalType;
            Version = version;
        }

        /// <summary>
        /// Gets or sets the daily download window.
        /// </summary>
        public TimeRange DailyDownloadWindow { get; set; }

        /// <summary>
        /// Gets or sets the destination path.
        /// </summary>
        public string DestinationPath { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether download can be attempted immediately.
        /// </summary>
        public bool DownloadImmediately { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether installation should be initiated after
        /// the package is downloaded.
        /// </summary>
        public bool InstallImmediatelyAfterDownload { get; set; }

        /// <summary>
        /// Gets or sets the package URL.
        /// </summary>
        public string PackageUrl { get; set; }

        /// <summary>
        /// Gets or sets the temporary destination path.
        /// </summary>
        public string TempDestinationPath { get; set; }

        /// <summary>
        /// Gets or sets the type of the terminal software.
        /// </summary>
        public TerminalSoftwareType TerminalType { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the status describing if this patch is currently being seeded.
        /// </summary>
        public DownloadStatus Status { get; set; }

        /// <summary>
        /// Gets or sets the download attempts.
        /// </summary>
        public int DownloadAttempts { get; set; }

        /// <summary>
        /// Gets or sets the last download failure.
        /// </summary>
        public DateTime? LastDownloadFailure { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is terminal software.
        /// </summary>
        public bool IsTerminalSoftware => this.TerminalType == TerminalSoftwareType.Register || this.TerminalType == TerminalSoftwareType.Kitchen;

        /// <summary>
        /// Gets or sets the parsed patch file name.
        /// </summary>
        public string PatchFileName { get; set; }

        /// <summary>
        /// Gets or sets the parsed patch description.
        /// </summary>
        public string PatchDescription { get; set; }

        /// <summary>
        /// Gets or sets the parsed patch identifier.
        /// </summary>
        public long PatchId { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="DateTimeOffset"/> describing the time the Patch was created in the Database.
        /// </summary>
        public DateTimeOffset PatchCreationTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is location or group specific].
        /// </summary>
        public bool IsLocationGroupSpecific { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is active.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Gets or sets the locations.
        /// </summary>
        public List<Guid> LocationIds { get; set; }

        /// <summary>
        /// Gets or sets the groups.
        /// </summary>
        public List<Guid> GroupIds { get; set; }

        /// <summary>
        /// Gets or sets the file names.
        /// </summary>
        public List<string> FileNames { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is downloaded.
        /// </summary>
        public bool IsDownloaded { get; set; }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A new copy of the current object.</returns>
        public UpgradeDetails Clone()
        {
            // Shallow copy: FileNames, LocationIds and GroupIds are the same list instances as the
            // source's. IsDownloaded is not copied and starts at its default.
            return new UpgradeDetails
            {
                DailyDownloadWindow = this.DailyDownloadWindow,
                DownloadAttempts = this.DownloadAttempts,
                LastDownloadFailure = this.LastDownloadFailure,
                DownloadImmediately = this.DownloadImmediately,
                DestinationPath = this.DestinationPath,
                InstallImmediatelyAfterDownload = this.InstallImmediatelyAfterDownload,
                PackageUrl = this.PackageUrl,
                TempDestinationPath = this.TempDestinationPath,
                TerminalType = this.TerminalType,
                Version = this.Version,
                Status = this.Status,
                PatchId = this.PatchId,
                PatchFileName = this.PatchFileName,
                PatchCreationTime = this.PatchCreationTime,
                PatchDescription = this.PatchDescription,
                IsActive = this.IsActive,
                FileNames = this.FileNames,
                IsLocationGroupSpecific = this.IsLocationGroupSpecific,
                LocationIds = this.LocationIds,
                GroupIds = this.GroupIds
            };
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            if (!(obj is UpgradeDetails other))
            {
                return false;
            }

            // The rule is chosen by the other instance's PatchId. A nonzero PatchId compares as a
            // patch, by id and file name; zero compares as a software package, by version and
            // terminal type. Because of this, a.Equals(b) and b.Equals(a) can differ when only one
            // side has a PatchId.
            return other.PatchId != 0
                ? this.DestinationPath == other.DestinationPath &&
                    this.PatchId == other.PatchId &&
                    this.PackageUrl == other.PackageUrl &&
                    this.PatchFileName == other.PatchFileName
                : this.DestinationPath == other.DestinationPath &&
                    this.Version == other.Version &&
                    this.PackageUrl == other.PackageUrl &&
                    this.TerminalType == other.TerminalType;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 13;
                // Hashes only DestinationPath and PackageUrl, which both equality rules compare.
                // A null DestinationPath throws here.
                hash = (hash * 7) + this.DestinationPath.GetHashCode();
                hash = (hash * 7) + (this.PackageUrl?.GetHashCode() ?? 0);

                return hash;
            }
        }

        /// <summary>
        /// Determines whether this instance is a candidate for a download reattempt given the specified time.
        /// </summary>
        /// <param name="dateTimeOffsetUtcNow">Current time.</param>
        /// <returns>True or false.</returns>
        public virtual bool IsCandidateForReattempt(DateTimeOffset dateTimeOffsetUtcNow)
        {
            // The first five attempts are always allowed. After that, a retry is allowed only once
            // more than six hours have passed since the last failure. With no recorded failure,
            // the answer is false.
            if (this.DownloadAttempts < 5)
            {
                return true;
            }

            if (this.LastDownloadFailure.HasValue)
            {
                // Both sides are local time. Example: failure at 08:00, now 14:30 gives 6.5 hours,
                // which is more than 6, so the result is true; at exactly 14:00 it is false.
                return (dateTimeOffsetUtcNow.LocalDateTime - this.LastDownloadFailure.Value).TotalHours > DownloadRetryIntervalInHours;
            }

            return false;
        }

        /// <summary>
        /// Determines whether this instance is a candidate for a patch download reattempt given the specified time.
        /// </summary>
        /// <param name="dateTimeOffsetUtcNow">Current time.</param>
        /// <returns>True of False.</returns>
        public virtual bool IsPatchCandidateForReattempt(DateTimeOffset dateTimeOffsetUtcNow)
        {
            // Patches get three free attempts. After that, a retry is allowed once more than four
            // minutes have passed since the last failure.
            if (this.DownloadAttempts < 3)
            {
                return true;
            }

            if (this.LastDownloadFailure.HasValue)
            {
                return (dateTimeOffsetUtcNow.LocalDateTime - this.LastDownloadFailure.Value).TotalMinutes > PatchDownloadRetryIntervalInMinutes;
            }

            return false;
        }

        /// <summary>
        /// Determines whether this instance falls within its specified download window.
        /// </summary>
        /// <param name="dateTimeOffsetUtcNow">Current time.</param>
        /// <returns>True or False.</returns>
        public virtual bool InDownloadWindow(DateTimeOffset dateTimeOffsetUtcNow)
        {
            if (this.DailyDownloadWindow != null)
            {
                // The window is worked out in local wall-clock time, to the second, from midnight.
                var now = dateTimeOffsetUtcNow.LocalDateTime;
                int nowInSeconds = this.InSeconds(now);
                int startTimeInSeconds = this.InSeconds((int)this.DailyDownloadWindow.StartTime.Hours, (int)this.DailyDownloadWindow.StartTime.Minutes, (int)this.DailyDownloadWindow.StartTime.Seconds);
                // Example: a start of 22:00 (79200 s) with a length of 4 hours gives an end of
                // 93600 s, which is past the 86400 s in a day, so the window wraps past midnight.
                double? endTimeInSeconds = startTimeInSeconds + (this.DailyDownloadWindow.LengthInHours * SecondsPerHour);
                int dayInSeconds = 24 * SecondsPerHour;

                // In a wrapping window, times after midnight are moved into the next day so they
                // compare against the end. Example: 01:00 (3600 s) becomes 90000 s, which is
                // inside 79200 to 93600. Both ends of the window are inclusive.
                if (endTimeInSeconds > dayInSeconds && nowInSeconds < startTimeInSeconds)
                {
                    nowInSeconds += dayInSeconds;
                }

                // If LengthInHours is null, endTimeInSeconds is null, the comparison is false, and
                // the result is false.
                return nowInSeconds >= startTimeInSeconds && nowInSeconds <= endTimeInSeconds;
            }

            return false;
        }

        private int InSeconds(DateTime dateTime)
        {
            return this.InSeconds(dateTime.Hour, dateTime.Minute, dateTime.Second);
        }

        /// <summary>
        /// Return a true or false output indicating whether the target Part file already exists.
        /// </summary>
        /// <returns>True or false.</returns>
        public bool IsFilePartiallyDownloaded()
        {
            // Only the existence of the ".part" file is checked, not its size or content.
            if (File.Exists(this.TempDestinationPath))
            {
                return true;
            }

            return false;
        }

        private int InSeconds(int hours, int minutes, int seconds)
        {
            return (hours * SecondsPerHour) + (minutes * 60) + seconds;
        }

        /// <summary>
        /// Determines whether this instance is currently eligible for a download attempt.
        /// </summary>
        /// <param name="dateTimeOffsetUtcNow">Date time offset.</param>
        /// <returns>True of false.</returns>
        public bool IsEligibleForDownload(DateTimeOffset dateTimeOffsetUtcNow)
        {
            // A package needs to be either marked for immediate download or inside its daily
            // window, and it must also pass the five-attempt or six-hour retry rule.
            return (this.DownloadImmediately || this.InDownloadWindow(dateTimeOffsetUtcNow)) && this.IsCandidateForReattempt(dateTimeOffsetUtcNow);
        }

        /// <summary>
        /// Determines whether this patch instance is currently eligible for a download attempt.
        /// </summary>
        /// <param name="dateTimeOffsetUtcNow">The date time offset.</param>
        /// <returns>True or false.</returns>
        public bool IsPatchEligibleForDownload(DateTimeOffset dateTimeOffsetUtcNow)
        {
            // Patches ignore both the window and the DownloadImmediately flag; only the patch
            // retry rule applies.
            return this.IsPatchCandidateForReattempt(dateTimeOffsetUtcNow);
        }
    }
}
