/*
 * Maps registered file paths to new Guids and serves file bytes by Guid, reading each file from
 * disk on first request and keeping the bytes in memory afterwards. Register must run before
 * GetFile or TryGetFileId can find a file, and RemoveFile drops both lookups. One lock guards both
 * dictionaries. The events are raised outside that lock with a null sender.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Pos.InStoreClientService.Hosting
{
    public static class FileCache
    {
        public static EventHandler<FileRequestedEventArgs> FileRequested;
        public static EventHandler<FileReceivedEventArgs> FileReceived;
        private static Dictionary<Guid, FileCacheInfo> _cacheInfoLookup = new Dictionary<Guid, FileCacheInfo>();
        private static object _lockObject = new Object();
        private static Dictionary<string, Guid> _pathGuidLookup = new Dictionary<string, Guid>();

        public static Byte[] GetFile(Guid id)
        {
            Byte[] dataCopy;

            lock (_lockObject)
            {
                if (!_cacheInfoLookup.TryGetValue(id, out FileCacheInfo info))
                    return null;

                // The disk read runs inside the lock, so concurrent first requests read the file
                // once. A failed read throws and leaves Data null.
                if (info.Data == null)
                    info.Data = File.ReadAllBytes(info.Path);

                // The cached array itself is returned, so every caller shares the same instance.
                dataCopy = info.Data;
            }

            // Raised after the lock is released, and only when the id was found.
            RaiseFileRequested(id);

            return dataCopy;
        }

        private static void RaiseFileReceived(Guid fileId)
        {
            EventHandler<FileReceivedEventArgs> handler = FileReceived;

            if (handler != null)
            {
                FileReceivedEventArgs e = new FileReceivedEventArgs(fileId);

                handler(null, e);
            }
        }

        private static void RaiseFileRequested(Guid fileId)
        {
            EventHandler<FileRequestedEventArgs> handler = FileRequested;

            if (handler != null)
            {
                FileRequestedEventArgs e = new FileRequestedEventArgs(fileId);

                handler(null, e);
            }
        }

        /// <summary>
        /// Only raises FileReceived and leaves the cache unchanged.
        /// </summary>
        public static void ReceiveFile(Guid fileId)
        {
            RaiseFileReceived(fileId);
        }

        public static Guid Register(String filePath)
        {
            lock (_lockObject)
            {
                Guid id = Guid.NewGuid();

                // Add throws on an already registered path before the info entry is added, so a
                // duplicate leaves both lookups unchanged.
                _pathGuidLookup.Add(filePath, id);

                FileCacheInfo info = new FileCacheInfo(filePath);

                _cacheInfoLookup.Add(id, info);

                return id;
            }
        }

        public static void RemoveFile(Guid fileId)
        {
            lock (_lockObject)
            {
                if (_cacheInfoLookup.TryGetValue(fileId, out FileCacheInfo info))
                {
                    _cacheInfoLookup.Remove(fileId);
                    _pathGuidLookup.Remove(info.Path);
                }
            }
        }

        public static Boolean TryGetFileId(String filePath, out Guid fileId)
        {
            lock (_lockObject)
            {
                return _pathGuidLookup.TryGetValue(filePath, out fileId);
            }
        }

        private class FileCacheInfo
        {
            private String _path;

            internal Byte[] Data { get; set; }

            internal String Path => _path;

            internal FileCacheInfo(String path)
            {
                _path = path;
            }
        }
    }
}
