/*
 * Holds a FileCache file id and how many times terminals received it; PrimaryUpgradeTask sums
 * these counts to decide when to install.
 */
using System;

namespace Pos.Windows.Service.Upgrade
{
    internal class UpgradeFileInfo
    {
        #region Fields

        private readonly Guid _fileId;

        #endregion

        internal Guid FileId => _fileId;

        internal int ReceiveCount { get; set; }

        internal UpgradeFileInfo(Guid fileId)
        {
            _fileId = fileId;
        }
    }
}
