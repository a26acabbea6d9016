/*
 * Checks the flag files for a pending patch. When either the normal or the immediate flag is
 * present, it sends a patch install message to the in-store service over interprocess
 * communication. One send method returns the IPC result and logs an undelivered message; the Try
 * variant also catches and logs exceptions. The acknowledgement file is only checked and removed
 * here, and callers decide when to do either.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Extensions.Logging;
using Pos.InterprocessCommunication.Messages;
using Pos.InterprocessCommunication.Services;
using Pos.Windows.Service.Upgrade;

namespace Pos.Windows.Service.Patch
{
    /// <summary>
    /// Reads the patch flag files the maintenance service (BMS) writes beside its exe
    /// (PatchingNeeded.txt, PatchingNeededImmediately.txt, and PatchRequest_ACK.txt in reply to an
    /// install request) and asks the maintenance service over IPC to install the patch.
    /// </summary>
    public class PatchAvailabilityCheckService : IPatchAvailabilityCheckService
    {
        private const string PatchingNeededFileName = "PatchingNeeded.txt";
        private const string PatchingNeededImmediatelyFileName = "PatchingNeededImmediately.txt";
        private const string PatchRequestAckFileName = "PatchRequest_ACK.txt";

        private readonly IInterprocessService _interprocessService;
        private readonly ILogger<PatchAvailabilityCheckService> _logger;

        public PatchAvailabilityCheckService(IInterprocessService interprocessService, ILogger<PatchAvailabilityCheckService> logger)
        {
            _interprocessService = interprocessService;
            _logger = logger;
        }

        /// <summary>
        /// The folder holding the flag files; by default the maintenance service's own folder.
        /// </summary>
        public string FlagDirectory { get; set; } = Path.GetDirectoryName(BmsClient.BmsExePath);

        public void StartPatchingIfPatchExists()
        {
            // The immediate flag is tested first, and either file is enough. Each call sends one
            // message, so repeated calls send repeated messages while the files remain.
            if (ImmediatePatchFileExists() || File.Exists(Path.Combine(FlagDirectory, PatchingNeededFileName)))
            {
                TrySendPatchInstallMessage();
            }
        }

        public bool ImmediatePatchFileExists() => File.Exists(Path.Combine(FlagDirectory, PatchingNeededImmediatelyFileName));

        public bool ImmediatePatchAckFileExists() => File.Exists(Path.Combine(FlagDirectory, PatchRequestAckFileName));

        public InterprocessResult SendPatchInstallMessage()
        {
            // The version is taken from the entry assembly, or from this class's assembly when
            // there is no entry assembly.
            var message = new PatchInstallMessage
            {
                TerminalType = "Register",
                Version = (Assembly.GetEntryAssembly() ?? GetType().Assembly).GetName().Version.ToString()
            };
            var result = _interprocessService.SendMessage(message, ServiceType.InStoreWindowsService);
            // A failed send is only logged; the result still goes back to the caller.
            if (!result.WasSuccessful)
            {
                _logger.LogWarning(result.Exception, "Patch install message not delivered");
            }

            return result;
        }

        public void TrySendPatchInstallMessage()
        {
            try
            {
                // The returned result is dropped here because SendPatchInstallMessage has already
                // logged any delivery failure.
                SendPatchInstallMessage();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Unable to send the patch install message");
            }
        }

        /// <summary>
        /// True when no acknowledgement file is left.
        /// </summary>
        public bool RemoveImmediatePatchAckFile()
        {
            var path = Path.Combine(FlagDirectory, PatchRequestAckFileName);
            // An IO or access error during the check or the delete is logged and becomes false
            // instead of propagating. A file that is already gone also counts as success.
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }

                return true;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Unable to delete {path}");
                return false;
            }
        }
    }
}
