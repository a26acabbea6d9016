/*
 * Thin wrapper over System.IO file calls that implements IFileService for the monitor, the
 * repository and the upload task.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace Syrator.InStore.Logging.FileUploader.Services
{
    public class FileService : IFileService
    {
        public string CalculateHash(string path)
        {
            using (var md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(path))
                {
                    // MD5 of the file bytes as 32 lowercase hex digits: BitConverter gives pairs
                    // like "AB-CD", which become "abcd".
                    return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
                }
            }
        }

        public bool Exists(string path)
        {
            return File.Exists(path);
        }

        public IEnumerable<string> GetFiles(string path)
        {
            // Lazy enumeration of the full paths of the folder's top-level files only.
            return Directory.EnumerateFiles(path);
        }

        public Stream GetStream(string path)
        {
            // The caller owns the returned stream and must dispose it.
            return File.OpenRead(path);
        }

        public string ReadAllText(string path)
        {
            return File.ReadAllText(path);
        }

        public void WriteAllText(string path, string content)
        {
            File.WriteAllText(path, content);
        }
    }
}
