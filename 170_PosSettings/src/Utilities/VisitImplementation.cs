using System.Collections.Generic;
using System.Linq;

namespace Pos.Settings.Utilities
{
    /// <summary>
    /// Indicates to the SettingsExtensions how to to continue visiting settings.
    /// </summary>
    public enum VisitResult
    {
        /// <summary>
        /// Indicates visiting should continue normally.
        /// </summary>
        None = 0,

        /// <summary>
        /// Indicates visiting should stop.
        /// </summary>
        AbortVisit = 1,

        /// <summary>
        /// Indicates that visiting should continue, but stop descending into the object.
        /// </summary>
        SkipDescendants = 2,
        Skip = 3,
        Continue = 4,
    }

    /// <summary>
    /// A delegate signature for methods used by <see cref="SettingsExtensions"/>.
    /// </summary>
    /// <param name="setting">The settings object being visited.</param>
    /// <param name="path">The path from the <see cref="Visitor"/> to the point along the visit that yielded <paramref name="setting"/></param>
    public delegate VisitResult VisitObjectDelegate(object setting, IEnumerable<NodeSettingsPathEntry> path);
}
