/*
 * Reports a terminal's POS and BMS versions, name and type, and any BMS installation error.
 */
namespace Syrator.UpgradeService.Common.Models
{
    public class TerminalAndBmsStatus
    {
        public ProductType Requestor { get; set; }
        public string TerminalVersion { get; set; }
        public string BmsVersion { get; set; }
        public string TerminalName { get; set; }
        public TerminalType? TerminalType { get; set; }
        public bool? BmsInstalled { get; set; }
        public string BmsInstallationError { get; set; }
    }
}
