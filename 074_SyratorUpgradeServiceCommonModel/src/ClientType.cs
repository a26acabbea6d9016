/*
 * The kinds of client an installer package is built for.
 */
namespace Syrator.UpgradeService.Common.Models
{
    public enum ClientType
    {
        Register,
        Kitchen,
        Maintenance
    }
}
