/*
 * Reports whether the BMS on one terminal is online.
 */
namespace Syrator.UpgradeService.Common.Models
{
    public class BmsOnlineStatus
    {
        public bool IsOnline { get; set; }
        public int TerminalNumber { get; set; }
    }
}
