namespace Syrator.Maintenance.WindowsService.Extensions
{
    public static class UpgradeDetailsExtensions
    {
    }
}
