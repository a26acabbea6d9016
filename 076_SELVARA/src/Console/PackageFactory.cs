using System;
using System.Collections.Generic;
using System.IO;
using Ionic.Zip;

namespace SELVARA.Console
{
    /// <summary>
    /// Reads one zip archive, opened at creation. The static helpers write zip archives. Only ZIP
    /// is handled; any other format throws NotImplementedException.
    /// </summary>
    public class PackageFactory : IDisposable
    {
        #region .: Enums :.
        ///<summary>Compression Format</summary>
        public enum CompressionFormat 
        {
            ///<summary>.zip (Zip)</summary>
            ZIP,
            ///<summary>.cab (CAB)</summary>
            CAB,
            ///<summary>.rar (Rar)</summary>
            RAR,
            ///<summary>.7z (Seven Zip)</summary> 
            SEVENZIP
        }
        #endregion

        #region .: Fields :.
        ///<summary>Zip File</summary> 
        private ZipFile zipFile = null;
        #endregion

        #region .: Constructors :.
        /// <summary>
        /// Instance Archive Basic Builder
        /// </summary>
        /// <param name="archiveFile">Archive file name</param>
        private PackageFactory(string archiveFile)
        {
            // Opens the archive when the instance is built; Dispose releases it.
            this.zipFile = ZipFile.Read(archiveFile);
        }
        #endregion

        #region .: Public Methods :.

        #region .: GetEntriesList :.
        /// <summary>
        /// Loads files from current archive
        /// </summary>
        /// <returns>Array file loaded from archive, return null if no archive is loaded</returns>
        public string[] GetEntriesList()
        {
            // The only constructor always sets zipFile, so this returns the entry names.
            if (this.zipFile == null)
              return null;

            string[] list = new string[this.zipFile.EntryFileNames.Count];
            this.zipFile.EntryFileNames.CopyTo(list, 0);

            return list;
        }
        #endregion

        #region .: ExtractFile :.
        /// <summary>
        /// Unzip a file from archive using Source and Destination
        /// </summary>
        /// <param name="source">File source</param>
        /// <param name="destination">Output path or file name</param>
        /// <returns>Extracted is successful, return false other way</returns>
        public bool ExtractFile(string source, string destination)
        {
            // check params
            if ((String.IsNullOrEmpty(source) || String.IsNullOrEmpty(destination)) ||
                 source.EndsWith("/") || !this.zipFile.EntryFileNames.Contains(source))
                return false;

            // identify name after the last "/" of the entry path
            string fileName = null;
            // Entry paths use '/', and directory entries end in '/' and are rejected above. For
            // "docs/a.txt" the name becomes "a.txt", which is appended when the destination ends
            // in a separator.
            int pos = source.LastIndexOf('/');
            if (pos == -1)
              fileName = source;
            else
              fileName = source.Substring(source.LastIndexOf('/') + 1);

            // append path and file name to destination
            if (String.IsNullOrEmpty(Path.GetFileName(destination)))
              destination += Path.DirectorySeparatorChar + fileName;

            // try to extract file
            try
            {
                foreach (ZipEntry zip in this.zipFile.Entries)
                {
                    if (!zip.FileName.Equals(source))
                      continue;

                    // FileMode.Create overwrites an existing destination file. Any exception makes
                    // the method return false.
                    using (FileStream stream = new FileStream(destination, FileMode.Create))
                    {
                        zip.Extract(stream);
                        stream.Close();
                    }
                    break;
                }

                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Unzip a file from archive using source
        /// </summary>
        /// <param name="source">File source</param>
        /// <returns>Buffer with file loaded, if no exists return null</returns>
        public byte[] ExtractFile(string source)
        {
            // check params
            if (String.IsNullOrEmpty(source) || source.EndsWith("/") ||
                 !this.zipFile.EntryFileNames.Contains(source))
                return null;

            // try to extract file
            try
            {
                foreach (ZipEntry zip in this.zipFile.Entries)
                {
                    if (!zip.FileName.Equals(source))
                      continue;

                    using (MemoryStream stream = new MemoryStream())
                    {
                        zip.Extract(stream);

                        // Returns the whole entry in memory.
                        return stream.ToArray();
                    }
                }

                return null;
            }
            catch { return null; }
        }
        #endregion

        #region .: Dispose :.
        /// <summary>
        /// Remove all alocated resources
        /// </summary>
        public void Dispose()
        {
            if (this.zipFile == null)
              return;

            // The using block with an empty body only disposes the archive.
            using (this.zipFile) { }
        }
        #endregion

        #endregion

        #region .: CreatePackageFactory :.
        /// <summary>
        /// Instance Archive Builder
        /// </summary>
        /// <param name="archiveFile">Archive file name</param>
        /// <returns>Archive class to manipulation</returns>
        public static PackageFactory CreatePackageFactory(string archiveFile)
        {
            // An empty name throws ArgumentNullException, and a missing file throws
            // FileNotFoundException.
            if (String.IsNullOrEmpty(archiveFile))
              throw new ArgumentNullException("archiveFile");
            else if (!File.Exists(archiveFile))
              throw new FileNotFoundException("File not found " + archiveFile);

            return new PackageFactory(archiveFile);
        }
        #endregion

        #region .: CompressFromStream :.
        /// <summary>
        /// Make a compressed archive from stream buffer (zip, ect.)
        /// </summary>
        /// <param name="format">Archive compacted format</param>
        /// <param name="archiveFile">Output archive file</param>
        /// <param name="password">Password (used in encrypted pack)</param>
        /// <param name="fileName">File inside archive (will read this name when unzip)</param>
        /// <param name="stream">Buffer to compact</param>
        /// <returns>Return true if successful, false if error</returns>
        public static bool CompressFromStream(CompressionFormat format, string archiveFile, string password, string fileName, 
                                              Stream stream)
        {
            switch (format)
            {
                case CompressionFormat.ZIP: return PackageFactory.ZipFromStream(archiveFile, password, fileName, stream);
                default: throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Makes stream a zipped archive
        /// </summary>
        /// <param name="archiveFile">Output archive file</param>
        /// <param name="password">Password (used in encrypted pack)</param>
        /// <param name="fileName">File inside archive (will read this name when unzip)</param>
        /// <param name="stream">Buffer to compact</param>
        /// <returns>Return true if successful, false if error</returns>
        private static bool ZipFromStream(string archiveFile, string password, string fileName, Stream stream)
        {
            try
            {
                // We'll use Ionic Zip
                ZipFile zipContainer = new ZipFile(archiveFile);
                // Uses maximum compression. A non-empty password switches to WinZip AES-256; an
                // empty one leaves the archive unencrypted.
                zipContainer.CompressionLevel = Ionic.Zlib.CompressionLevel.Level9;

                if(!String.IsNullOrEmpty(password))
                {
                    zipContainer.Password = password;
                    zipContainer.Encryption = EncryptionAlgorithm.WinZipAes256;
                }

                // make zip
                stream.Seek(0, SeekOrigin.Begin);
                zipContainer.AddEntry(fileName, stream);
                zipContainer.Save();

                return true;
            }
            catch{ return false; }
        }
        #endregion
    }
}
