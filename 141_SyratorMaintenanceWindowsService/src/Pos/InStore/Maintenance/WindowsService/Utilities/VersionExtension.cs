using System;

namespace Pos.InStore.Maintenance.WindowsService.Utilities
{
    public static class VersionExtension
    {
        /// <summary>
        /// An undefined build is -1, so 1.2 does not match 1.2.0.
        /// </summary>
        public static bool AreMajorMinorAndBuildEqual(this Version version1, Version version2)
        {
            if (version1.Major == version2.Major
                && version1.Minor == version2.Minor
                && version1.Build == version2.Build)
            {
                return true;
            }
            return false;
        }
    }
}
