/*
 * Maps the service's terminal software kinds onto the upgrade service's terminal types, folding
 * several software kinds into one type.
 */
using Syrator.Maintenance.WindowsService.Constants;
using Syrator.UpgradeService.Common.Models;

namespace Syrator.Maintenance.WindowsService.Extensions
{
    public static class TerminalSoftwareTypeExtensions
    {
        /// <summary>
        /// The terminal type the upgrade service knows: register or kitchen, anything else unknown.
        /// </summary>
        public static TerminalType ToUpgradeServiceTerminalType(this TerminalSoftwareType terminalSoftwareType)
        {
            switch (terminalSoftwareType)
            {
                case TerminalSoftwareType.Register:
                // RegisterMaster shares Register's type. Any other value, including one added to
                // the enum later, falls to Unknown rather than throwing.
                case TerminalSoftwareType.RegisterMaster:
                    return TerminalType.Register;
                case TerminalSoftwareType.Kitchen:
                    return TerminalType.Kitchen;
                default:
                    return TerminalType.Unknown;
            }
        }
    }
}
