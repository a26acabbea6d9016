using System.Collections.Generic;

namespace Syrator.Foundation.Constants
{
    /// <summary>
    /// Host names and addresses that refer to the local machine, for IPv4 and IPv6 loopback and
    /// their common aliases.
    /// </summary>
    public static class LocalHostDefines
    {
        #region Constants

        public const string LocalHost1 = "127.0.0.1";
        public const string LocalHost2 = "localhost";
        public const string LocalHost3 = "localhost4";
        public const string LocalHost4 = "localhost6";
        public const string LocalHost5 = "::1";
        public const string LocalHost6 = "localhost.localdomain";
        public const string LocalHost7 = "localhost4.localdomain4";
        public const string LocalHost8 = "localhost6.localdomain6";

        #endregion

        #region Static

        /// <summary>
        /// Holds every constant above. A new alias needs adding here as well to be recognised.
        /// </summary>
        public static readonly List<string> AllLocalHostDefines = new List<string>() { LocalHost1, LocalHost2, LocalHost3, LocalHost4, LocalHost5, LocalHost6, LocalHost7, LocalHost8 };

        #endregion |Static
    }
}
