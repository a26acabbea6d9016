/*
 * Supplies an encryption key by reading the raw bytes of a key file through IFileService and
 * logging success or failure. The path is fixed at construction, and each GetKey call reads the
 * file again.
 */
using System;
using System.Linq;
using Syrator.SDFMaintenanceUtility.Common.Encryption;
using Syrator.SDFMaintenanceUtility.Core.Services;
using Microsoft.Extensions.Logging;

namespace Syrator.SDFMaintenanceUtility.Core.Encryption
{
    public class EncryptionKeyLocalStorage : IEncryptionKeyProvider
    {
        public EncryptionKeyLocalStorage(string keyFile, IFileService fileService, ILogger<EncryptionKeyLocalStorage> log)
        {
            _keyFile = keyFile ?? throw new ArgumentNullException(nameof(keyFile));
            _fileService = fileService ?? throw new ArgumentNullException(nameof(fileService));
            _log = log ?? throw new ArgumentNullException(nameof(log));
        }

        private readonly IFileService _fileService;
        private readonly string _keyFile;
        private readonly ILogger _log;

        public byte[] GetKey()
        {
            // Checked outside the try, so a missing file throws without the error log below.
            if (!_fileService.Exists(_keyFile))
                throw new Exception($"The file '{_keyFile}' is not found.");

            try
            {
                byte[] key = _fileService.ReadAllBytes(_keyFile);

                _log.LogInformation("The encryption key was retrieved from the local storage.");

                return key;
            }
            catch (Exception ex)
            {
                _log.LogError("Error reading encryption key.", ex);
                // A bare throw rethrows the original exception with its stack trace after logging.
                throw;
            }
        }
    }
}
