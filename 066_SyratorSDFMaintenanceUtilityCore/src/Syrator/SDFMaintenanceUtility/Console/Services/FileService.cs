/*
 * Implements IFileService by forwarding each call directly to System.IO.File, so relative paths
 * resolve against the current working directory.
 */
using System;
using System.IO;
using Syrator.SDFMaintenanceUtility.Core.Services;

namespace Syrator.SDFMaintenanceUtility.Console.Services
{
    public class FileService : IFileService
    {
        public bool Exists(string filename)
        {
            return File.Exists(filename);
        }

        public byte[] ReadAllBytes(string filename)
        {
            // Loads the entire file into memory; a missing file throws FileNotFoundException.
            return File.ReadAllBytes(filename);
        }

        public string ReadAllText(string filename)
        {
            return File.ReadAllText(filename);
        }

        public void WriteAllBytes(string filename, byte[] content)
        {
            // Creates the file or overwrites an existing one entirely.
            File.WriteAllBytes(filename, content);
        }

        public void WriteAllText(string filename, string content)
        {
            File.WriteAllText(filename, content);
        }
    }
}
