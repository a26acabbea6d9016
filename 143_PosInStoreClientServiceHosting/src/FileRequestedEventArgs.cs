/*
 * Carries the id of a requested file, and only this assembly can construct instances.
 */
using System;

namespace Pos.InStoreClientService.Hosting
{
    public class FileRequestedEventArgs : EventArgs
    {
        private readonly Guid _fileId;

        public Guid FileId => _fileId;

        internal FileRequestedEventArgs(Guid fileId)
        {
            _fileId = fileId;
        }
    }
}
