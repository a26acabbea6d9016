/*
 * Builds EncryptionKeyLocalStorage instances for a given key file, passing on the shared file
 * service and a logger made from the logger factory, so callers need only supply the path.
 */
using System;
using Syrator.SDFMaintenanceUtility.Common.Encryption;
using Syrator.SDFMaintenanceUtility.Core.Services;
using Microsoft.Extensions.Logging;

namespace Syrator.SDFMaintenanceUtility.Core.Encryption
{
    public class EncryptionKeyLocalStorageFactory : IEncryptionKeyLocalStorageFactory
    {
        public EncryptionKeyLocalStorageFactory(
            IFileService fileService,
            ILoggerFactory loggerFactory)
        {
            _fileService = fileService ?? throw new ArgumentNullException(nameof(fileService));
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
        }

        private readonly IFileService _fileService;
        private readonly ILoggerFactory _loggerFactory;

        public IEncryptionKeyProvider Create(string keyFile)
        {
            // Each call returns a new provider; a null keyFile throws ArgumentNullException here,
            // from the provider's constructor.
            return new EncryptionKeyLocalStorage(keyFile, _fileService,
                                                 _loggerFactory.CreateLogger<EncryptionKeyLocalStorage>());
        }
    }
}
