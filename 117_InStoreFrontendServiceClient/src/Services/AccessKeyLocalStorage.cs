/*
 * Stores one access key per location and terminal in a file, protected with DPAPI at machine scope
 * plus 16 random entropy bytes. The file holds the entropy followed by the protected blob.
 * SaveAccessKey writes it with fresh entropy each time, and GetAccessKey splits the same way and
 * unprotects the key. Reading returns null instead of throwing when the file is missing or any
 * step fails, and it logs the cause.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Microsoft.Extensions.Logging;
using RestSharp.Extensions;

namespace InStoreFrontendService.Client.Services
{
    public class AccessKeyLocalStorage : IAccessKeyLocalStorage
    {
        /// <summary>
        /// Both methods rely on this length to split the entropy from the ciphertext, so changing
        /// it makes existing files unreadable.
        /// </summary>
        private const int EntropyLength = 16;
        private readonly ILogger<AccessKeyLocalStorage> _logger;
        public Guid LocationId { get; }
        private readonly string _privateKeyFilename;

        public AccessKeyLocalStorage(Guid locationId, int terminalNumber, ILogger<AccessKeyLocalStorage> logger) : this(locationId, terminalNumber, AppDomain.CurrentDomain.BaseDirectory, logger)
        {
        }

        public AccessKeyLocalStorage(Guid locationId, int terminalNumber, string privateKeyDirectory, ILogger<AccessKeyLocalStorage> logger)
        {
            if (locationId == Guid.Empty)
            {
                throw new ArgumentException("Argument locationId is required");
            }

            if (terminalNumber == 0)
            {
                throw new ArgumentException("Argument terminalNumber is required");
            }

            _logger = logger ?? throw new ArgumentNullException(nameof(logger));

            LocationId = locationId;

            // The file sits in the given directory, by default the application base directory, and
            // is named from ClientId, so each location and terminal pair has its own file.
            _privateKeyFilename = Path.Combine(privateKeyDirectory, $"Syrator_{ClientId(LocationId, terminalNumber)}.dat");
        }

        /// <summary>
        /// Example: terminal 7 gives the location as 32 hex digits without dashes, followed by
        /// "_7".
        /// </summary>
        public static string ClientId(Guid locationId, int terminalNumber)
        {
            return $"{locationId:N}_{terminalNumber}";
        }

        private byte[] CreateRandomEntropy()
        {
            using var rng = new RNGCryptoServiceProvider();
            var randomBytes = new byte[EntropyLength];
            rng.GetBytes(randomBytes);
            return randomBytes;
        }

        public byte[] GetAccessKey()
        {
            var pathtofilename = _privateKeyFilename;

            if (!File.Exists(pathtofilename))
            {
                _logger.LogInformation($"The file '{pathtofilename}' is not found.");
                return null;
            }

            try
            {
                using (var fileStream = new FileStream(_privateKeyFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    //Read the entropy that was used to encrypt
                    var entropy = new byte[EntropyLength];                    
                    fileStream.Read(entropy, 0, entropy.Length);

                    //Read the rest of the file and unencrypt it
                    var accessKeyContent = fileStream.ReadAsBytes();

                    _logger.LogInformation("The access key was retrieved from the local storage.");
                    
                    // LocalMachine scope lets any account on this machine unprotect the key, but
                    // only on this machine. The entropy used at save time is required.
                    var unprotectedKey = ProtectedData.Unprotect(accessKeyContent, entropy, DataProtectionScope.LocalMachine);

                    return unprotectedKey;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error reading access key.");
                return null;
            }
        }

        public void SaveAccessKey(byte[] accessKey)
        {
            var enctropy = CreateRandomEntropy();
            var protectedKey = ProtectedData.Protect(accessKey, enctropy, DataProtectionScope.LocalMachine);

            // FileMode.Create replaces any earlier key file completely.
            using (var fileStream = new FileStream(_privateKeyFilename, FileMode.Create))
            {
                fileStream.Write(enctropy, 0, enctropy.Length);
                fileStream.Write(protectedKey, 0, protectedKey.Length);
                fileStream.Flush();
                fileStream.Close();
            }
        }
    }
}
