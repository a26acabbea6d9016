/*
 * Holds one terminal type's upgrade details: the client id used to find this terminal's own entry,
 * the local path the installer is saved to, and its download URL. The terminal type is stored but
 * not exposed.
 */
using System;
using Pos.Clients;

namespace Pos.Windows.Service.Upgrade
{
    internal class TerminalUpgradeInfo
    {
        #region Fields

        private readonly string _destinationPath;
        private readonly Uri _sourcePath;
        private readonly TerminalType _terminalType;
        private readonly Guid _clientId;

        #endregion

        #region Properties

        internal Guid ClientId => _clientId;

        internal string DestinationPath => _destinationPath;

        internal Uri SourcePath => _sourcePath;
        #endregion

        internal TerminalUpgradeInfo(TerminalType terminalType, Guid clientId, string destinationPath, Uri sourcePath)
        {
            _terminalType = terminalType;
            _clientId = clientId;
            _destinationPath = destinationPath;
            _sourcePath = sourcePath;
        }
    }
}
