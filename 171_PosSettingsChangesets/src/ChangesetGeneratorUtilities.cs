using Pos.Settings.Interfaces;
using Pos.Settings.Utilities;

namespace Pos.Settings.Changesets
{
    /// <summary>
    ///     Utility class that sets up the <see cref="NodeSettings"/>. More specifically
    ///     this class sets up a <see cref="ModifiedTracker"/> to the objects property
    ///     behavior for a later generating the changeset.
    /// </summary>
    internal class ChangesetGeneratorUtilities
    {
        private static readonly NodeSettingsVisitor _newObjectVisitor = new NodeSettingsVisitor();

        /// <summary>
        ///     Assigns a new instance of a <see cref="ModifiedTracker"/> to the property behavior, this way
        ///     each time the settings object assigns a stored value it can be tracked for generating the
        ///     <see cref="Changeset"/> in a later stage based on what exactly changed.
        /// </summary>
        /// <param name="nodeSettings"> The <para>NodeSettings</para> object to visit and set settings trackers to. </param>
        /// <param name="captureAllPropertySets"> Determines if all properties should be seen as being touched or not. </param>
        public static void SetModifiedTrackers(NodeSettings nodeSettings, bool captureAllPropertySets)
        {
            var visitor = new NodeSettingsVisitor();

            // Existing objects get trackers with isNew false, so only later edits count as
            // changes.
            var setModifiedTracker = new System.Action<object>(setting =>
            {
                var settingsObject = setting as SettingsObject;

                if (settingsObject != null)
                {
                    settingsObject.SetPropertyBehavior = new ModifiedTracker(false, captureAllPropertySets);
                }
            });

            visitor.VisitSettings(nodeSettings, setModifiedTracker);
        }

        /// <summary>
        ///     Assigns a new instance of a <see cref="ModifiedTracker"/> to the property behavior, this way
        ///     each time the settings object assigns a stored value it can be tracked for generating the
        ///     <see cref="Changeset"/> in a later stage based on what exactly changed.
        /// </summary>
        /// <param name="settingsObject"> The base settings object to visit the properties and set a <see cref="ModifiedTracker"/> to. </param>
        /// <param name="captureAllPropertySets"> A value representing if all property changes should be registered as a modification to one or not. </param>
        public static void SetModifiedTrackers(SettingsObject settingsObject, bool captureAllPropertySets)
        {
            // Objects attached after loading are marked new, so they appear as new items carrying
            // their identifying values.
            _newObjectVisitor.VisitObject(settingsObject, new System.Action<object>(s =>
            {
                var modified = s as SettingsObject;

                if (modified != null)
                {
                    modified.SetPropertyBehavior = new ModifiedTracker(true, captureAllPropertySets);
                }
            }));
        }
    }
}
