using System.IO;
using System.Web.Hosting;

namespace Syrator.Extensions.Logging.Legacy;

/// <summary>
/// Extensions for <see cref="SyratorLegacyLoggingOptions"/>.
/// </summary>
public static class SyratorLegacyLoggingOptionsExtensions {
    /// <summary>
    /// Ensures that the path of the log files is rooted for a web application. 
    /// </summary>
    /// <remarks>
    /// Relative file paths are combined with the path to the web application root.
    /// </remarks>
    /// <returns>The given options instance with the modified <see cref="SyratorLoggingOptions.PathAndFileNameBase" />.</returns>
    public static SyratorLegacyLoggingOptions EnsurePathIsRootedForWebApplication(this SyratorLegacyLoggingOptions options) {
        // Path.IsPathRooted throws on a null path in this framework, so callers should only use
        // this when file logging is configured. HostingEnvironment.ApplicationPhysicalPath is only
        // set inside a hosted web application.
        if (!Path.IsPathRooted(options.PathAndFileNameBase)) {
            options.PathAndFileNameBase = Path.Combine(HostingEnvironment.ApplicationPhysicalPath, options.PathAndFileNameBase);
        }
        return options;
    }
}
