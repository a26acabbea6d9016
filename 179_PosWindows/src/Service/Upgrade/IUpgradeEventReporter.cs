/*
 * Declares three parameterless raise methods, one each for downloading, downloaded and installing.
 */
using System.Net.Http;
using Syrator.UpgradeService.Client;

namespace Pos.Windows.Service.Upgrade
{
    internal interface IUpgradeEventReporter
    {
        void RaiseDownloaded();
        void RaiseDownloading();
        void RaiseInstalling();
    }
}
