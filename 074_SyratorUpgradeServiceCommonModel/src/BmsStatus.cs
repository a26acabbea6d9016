/*
 * Three BMS states for a terminal: none installed, online or offline.
 */
namespace Syrator.UpgradeService.Common.Models
{
    public enum BmsStatus
    {
        NoBms,
        Online,
        Offline
    }
}
