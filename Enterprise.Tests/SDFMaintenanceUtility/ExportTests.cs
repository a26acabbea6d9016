/*
 * Exports a string with a freshly generated RSA public key, then opens the file the way the
 * private-key holder would. The file is decompressed and its JSON payload parsed, then the two AES
 * parameters are RSA-decrypted and the content is AES-decrypted. The collection definition here is
 * shared by every class marked "Run apart", which keeps them from running alongside other tests.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using Syrator.SDFMaintenanceUtility.Common.Encryption;
using Syrator.SDFMaintenanceUtility.Common.Models;
using Syrator.SDFMaintenanceUtility.Console.Services;
using Syrator.SDFMaintenanceUtility.Core.Encryption;
using Syrator.SDFMaintenanceUtility.Core.Services;
using Xunit;

namespace Enterprise.Tests.SDFMaintenanceUtility
{
    /// <summary>
    /// DisableParallelization keeps this collection from running in parallel with any other.
    /// </summary>
    [CollectionDefinition("Run apart", DisableParallelization = true)]
    public class RunApartCollection
    {
    }

    [Collection("Run apart")] // the export works in the current directory, which is process-wide
    public class ExportTests
    {
        [Fact]
        public void ExportFileOpensWithThePrivateKey()
        {
            var directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(directory);
            // Saved and restored in the finally, because the current directory belongs to the
            // whole process.
            var previousDirectory = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = directory;
                byte[] privateKey;
                // The public blob goes to public.key in the current directory, where the export
                // resolves the relative name; the private blob is kept only in memory.
                using (var rsa = new RSACryptoServiceProvider(2048))
                {
                    File.WriteAllBytes("public.key", rsa.ExportCspBlob(false));
                    privateKey = rsa.ExportCspBlob(true);
                }

                var fileService = new FileService();
                var service = new EncryptedExportService(
                    new EncryptionKeyLocalStorageFactory(fileService, NullLoggerFactory.Instance),
                    new EncryptorFactory(), fileService, new RandomKeyGenerator(), new DeflateCompressor(),
                    NullLogger<EncryptedExportService>.Instance);
                var locationId = Guid.NewGuid();

                service.ExportString(locationId, new DateTime(2026, 12, 13), "journal data", "public.key");

                // The export lands in the current directory under an SDFExport_ prefix, and
                // exactly one file is expected.
                var exported = Directory.GetFiles(directory, "SDFExport_*.dat");
                Assert.Single(exported);
                // The file is deflate-compressed UTF-8 JSON, undone here in reverse order.
                var json = Encoding.UTF8.GetString(new DeflateCompressor().Decompress(File.ReadAllBytes(exported[0])));
                var payload = JsonConvert.DeserializeObject<EncryptedPayload>(json);
                Assert.Equal(locationId, payload.LocationId);

                // The export names the IV and key the other way round: Iv carries the AES IV
                // passed first to CreateAESEncryptor, Key the AES key.
                var rsaDecryptor = new EncryptorFactory().CreateRSAEncryptor(privateKey);
                var aes = new EncryptorFactory().CreateAESEncryptor(
                    rsaDecryptor.DecryptBytes(Convert.FromBase64String(payload.Iv)),
                    rsaDecryptor.DecryptBytes(Convert.FromBase64String(payload.Key)));
                Assert.Equal("journal data", aes.DecryptString(Convert.FromBase64String(payload.Payload)));

                // Without the key file nothing is written.
                Assert.ThrowsAny<Exception>(() => service.ExportString(locationId, DateTime.Today, "x", "missing.key"));
            }
            finally
            {
                Environment.CurrentDirectory = previousDirectory;
                Directory.Delete(directory, true);
            }
        }
    }
}
