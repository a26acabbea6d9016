/*
 * Exports a string as an encrypted, compressed file. A fresh random AES key and IV encrypt the
 * data, and RSA with the key read from keyFile encrypts that AES material. The Base64 results,
 * plus the location and business date, go into an EncryptedPayload. That object is serialized to
 * JSON, UTF-8 encoded, compressed and written to a timestamped file. Any failure is logged and
 * rethrown.
 */
using Syrator.SDFMaintenanceUtility.Common.Encryption;
using Syrator.SDFMaintenanceUtility.Common.Models;
using Syrator.SDFMaintenanceUtility.Core.Encryption;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Text;

namespace Syrator.SDFMaintenanceUtility.Core.Services
{

    public class EncryptedExportService : IExportService
    {
        public EncryptedExportService(
            IEncryptionKeyLocalStorageFactory keyLocalStorageFactory,
            IEncryptorFactory encryptorFactory,
            IFileService fileService,
            IRandomKeyGenerator randomKeyGenerator,
            ICompressor compressor,
            ILogger<EncryptedExportService> log)
        {
            _keyLocalStorageFactory =
                keyLocalStorageFactory ?? throw new ArgumentNullException(nameof(keyLocalStorageFactory));
            _encryptorFactory = encryptorFactory ?? throw new ArgumentNullException(nameof(encryptorFactory));
            _fileService = fileService ?? throw new ArgumentNullException(nameof(fileService));
            _randomKeyGenerator = randomKeyGenerator ?? throw new ArgumentNullException(nameof(randomKeyGenerator));
            _compressor = compressor ?? throw new ArgumentNullException(nameof(compressor));
            _log = log ?? throw new ArgumentNullException(nameof(log));

        }

        private readonly ICompressor _compressor;
        private readonly IEncryptionKeyLocalStorageFactory _keyLocalStorageFactory;
        private readonly IRandomKeyGenerator _randomKeyGenerator;
        private readonly IEncryptorFactory _encryptorFactory;
        private readonly IFileService _fileService;
        private readonly ILogger _log;

        public void ExportString(Guid locationId, DateTime businessDate, string data, string keyFile)
        {
            try
            {
                // A provider is built per call, so the key file is read again on each export; a
                // missing file makes GetKey throw inside the try, where it is logged.
                var keyLocalStorage = _keyLocalStorageFactory.Create(keyFile);
                
                var encryptedPayload = new EncryptedPayload();
                // The name is relative, so the file lands in the current working directory; the
                // stamp has one-second resolution, and WriteAllBytes replaces a file of the same
                // name.
                string filename = $"SDFExport_{DateTime.UtcNow:yyyyMMddTHHmmss}.dat"; 

                //Generate the random AES key and iv.
                byte[] aesKey = _randomKeyGenerator.Generate(16);
                byte[] aesIv = _randomKeyGenerator.Generate(32);

                //Create the RSA and AES encryptors.
                IEncryptor rsaEncryptor = _encryptorFactory.CreateRSAEncryptor(keyLocalStorage.GetKey());
                IEncryptor aesEncryptor = _encryptorFactory.CreateAESEncryptor(aesKey, aesIv);

                //Generate and encrypt the outgoing payload.
                encryptedPayload.Payload = Convert.ToBase64String(aesEncryptor.EncryptString(data));
                encryptedPayload.Iv = Convert.ToBase64String(rsaEncryptor.EncryptBytes(aesKey));
                encryptedPayload.Key = Convert.ToBase64String(rsaEncryptor.EncryptBytes(aesIv));
                //Give info to import utility.
                encryptedPayload.LocationId = locationId;
                // These two fields are stored unencrypted alongside the Base64 ciphertexts.
                encryptedPayload.BusinessDate = businessDate;

                //Serialize and compress the payload and write it to the file.
                var binary = _compressor.Compress(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(encryptedPayload)));
                // Reached only after encryption, serialization and compression succeed, so a
                // failure earlier leaves no file behind.
                _fileService.WriteAllBytes(filename, binary);

                _log.LogInformation($"Data exported to {filename}");
            }
            catch (Exception ex)
            {
                _log.LogError("Error exporting data", ex);
                // Logged, then rethrown unchanged so the caller still sees the failure.
                throw;
            }
        }
    }
}
