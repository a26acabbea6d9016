/*
 * Compares version strings: CompareVersions returns a signed ordering, and FindLatestVersion picks
 * the highest of any number of versions.
 */
namespace Syrator.Maintenance.WindowsService.Interfaces
{
    public interface IVersionUtility
    {
        bool AreVersionsEqual(string versionAsStringA, string versionAsStringB);

        int CompareVersions(string versionAsStringA, string versionAsStringB);

        string FindLatestVersion(params string[] versionsAsStrings);
    }
}
