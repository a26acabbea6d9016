/*
 * The terminal software a package targets; Unknown is the zero default.
 */
namespace Syrator.Maintenance.WindowsService.Constants
{
    public enum TerminalSoftwareType
    {
        Unknown,
        Register,
        Kitchen,
        Maintenance,
        Both,
        RegisterMaster
    }
}
