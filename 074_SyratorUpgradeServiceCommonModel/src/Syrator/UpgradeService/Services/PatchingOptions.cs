/*
 * Holds the "Patching" name constant and a batch insert size that defaults to 2000.
 */
namespace Syrator.UpgradeService.Services
{
    public class PatchingOptions
    {
        public const string Patching = "Patching";
        public int BatchInsertSize { get; set; } = 2000;
    }
}
