/*
 * Carries the id of a received file, and only this assembly can construct instances.
 */
using System;

namespace Pos.InStoreClientService.Hosting
{
    public class FileReceivedEventArgs : EventArgs
    {
        private readonly Guid _fileId;

        public Guid FileId => _fileId;

        internal FileReceivedEventArgs(Guid fileId)
        {
            _fileId = fileId;
        }
    }
}
