/*
 * Installation progress states; Idle is the zero default before any install.
 */
namespace Syrator.Maintenance.WindowsService.Constants
{
    public enum


UpgradeStatus
    {
        Idle,
        Installing,
        InstallCompleted,
        InstallFailed,
        InstallCanceled
    }
}
