/*
 * File system operations used across the uploader: hashing, existence checks, listing, opening
 * streams and reading or writing whole text files.
 */
using System.Collections.Generic;
using System.IO;

namespace Syrator.InStore.Logging.FileUploader.Services
{
    public interface IFileService
    {
        string CalculateHash(string path);
        bool Exists(string path);
        IEnumerable<string> GetFiles(string path);
        Stream GetStream(string path);
        string ReadAllText(string path);
        void WriteAllText(string path, string content);
    }
}
