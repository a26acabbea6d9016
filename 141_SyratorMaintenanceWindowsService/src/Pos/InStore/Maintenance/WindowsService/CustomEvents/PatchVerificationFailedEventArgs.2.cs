/*
 * Carries the identifier of a downloaded patch whose code-signature check failed, together with a
 * reason. DownloadFileWithResumeTask raises it through PatchVerificationFailed after the hash has
 * already matched, and then still hands the patch file to the repository, so handlers see this
 * event in place of a completion event. It lives in a different namespace from the other event
 * types, which is why the task and its interface refer to it by its fully qualified name.
 */
using System;

namespace Pos.InStore.Maintenance.WindowsService.CustomEvents
{
    /// <summary>
    /// Event arguments that are provided when patch signing fails.
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    public sealed class PatchVerificationFailedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the patch identifier of the patch that failed signing.
        /// </summary>
        /// <value>
        /// The patch identifier of the patch that failed signing.
        /// </value>
        public long PatchId { get; }

        /// <summary>
        /// Gets the failure message that contains information about why the patch failed signing.
        /// </summary>
        /// <value>
        /// The failure message that contains information about why the patch failed signing.
        /// </value>
        public string FailureMessage { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PatchVerificationFailedEventArgs"/> class.
        /// </summary>
        /// <param name="patchId">The patch identifier of the patch that failed signing.</param>
        /// <param name="failureMessage">The failure message that contains information about why the patch failed signing.</param>
        public PatchVerificationFailedEventArgs(long patchId, string failureMessage)
        {
            // Both values are stored exactly as given with no null check; the task supplies
            // Details.PatchId and a message naming the temporary file path.
            PatchId = patchId;
            FailureMessage = failureMessage;
        }
    }
}
