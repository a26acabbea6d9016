using Pos.InterprocessCommunication.Services;

namespace Pos.Windows.Service.Patch
{
    public interface IPatchAvailabilityCheckService
    {
        /// <summary>
        /// Starts patching only if the patch is already present.
        /// </summary>
        void StartPatchingIfPatchExists();
        /// <summary>
        /// Determines whether the immediate patch file exists.
        /// </summary>
        /// <returns><c>true</c> if the immediate patch file exists, otherwise <c>false</c>.</returns>
        bool ImmediatePatchFileExists();

        /// <summary>
        /// Determines whether the immediate patch ack file exists.
        /// </summary>
        /// <returns><c>true</c> if the immediate patch file ack exists, otherwise <c>false</c>.</returns>
        bool ImmediatePatchAckFileExists();

        /// <summary>
        /// Sends the install patch message over IPC Bus and handles the status of the registers.
        /// </summary>
        InterprocessResult SendPatchInstallMessage();

        /// <summary>
        /// Attempts to send install patch message over IPC bus.
        /// </summary>
        void TrySendPatchInstallMessage();

        /// <summary>
        /// Removes the immediate file ack file.
        /// </summary>
        /// <returns>Success value.</returns>
        bool RemoveImmediatePatchAckFile();
    }
}
