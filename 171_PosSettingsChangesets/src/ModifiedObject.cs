using System.Collections.Generic;
using System.Linq;
using Pos.Settings.Utilities;

namespace Pos.Settings.Changesets
{
    /// <summary>
    ///     Contains a path entry as well as the object being visited.
    /// </summary>
    internal class ModifiedObject
    {
        private readonly IEnumerable<NodeSettingsPathEntry> _path;
        private readonly SettingsObject _settingsObject;

        /// <summary>
        ///     Returns the path of the provided path entries.
        /// </summary>
        public IEnumerable<NodeSettingsPathEntry> Path
        {
            get { return _path; }
        }

        /// <summary>
        ///     Returns the settings object it contains.
        /// </summary>
        public SettingsObject SettingsObject
        {
            get { return _settingsObject; }
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="settingsObject"> The source settings object. </param>
        /// <param name="path"> The path entries to take the properties from to construct one from. </param>
        public ModifiedObject(SettingsObject settingsObject, IEnumerable<NodeSettingsPathEntry> path)
        {
            _settingsObject = settingsObject;
            // Copied to an array so the path stays fixed after the visitor moves on.
            _path = path.ToArray();
        }
    }
}
