using System;
using System.Collections.Generic;
using Pos.Settings.Changes;
using Pos.Settings.Utilities;
using Pos.Utilities;

namespace Pos.Settings.Changesets
{
    // Generate a changeset with a generator.

    /// <summary>
    ///     Task class that is responsible for taking a modified <para>NodeSettings</para>
    ///     and converting the result into a <see cref="Changeset"/>.
    /// </summary>
    public class GenerateChangesetTask
    {
        private Changeset _changeset;
        private List<ModifiedObject> _modifiedObjects;
        private readonly NodeSettings _originalSettings;

        /// <summary>
        ///     Returns the changeset generated during the execution of the task.
        /// </summary>
        public Changeset Changeset
        {
            get { return _changeset; }
        }

        /// <summary>
        ///     Instance of a node settings visitor.
        /// </summary>
        private readonly NodeSettingsVisitor _newObjectVisitor = new NodeSettingsVisitor();

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="originalSettings"> The settings in their original state. </param>
        public GenerateChangesetTask(NodeSettings originalSettings)
        {
            Guard.ArgumentNotNull(originalSettings, "originalSettings");

            _originalSettings = originalSettings;
        }

        /// <summary>
        ///     Executes the task. This goes through the stages of getting the modified objects
        ///     and generates a changeset based on these modified objects.
        /// </summary>
        public void Execute()
        {
            GetModifiedObjects();
            GenerateChangeset();
        }

        /// <summary>
        ///     Create a changeset generator and generate a new changeset with it based
        ///     on the modified objects acquired.
        /// </summary>
        private void GenerateChangeset()
        {
            _changeset = new ChangesetGenerator(_modifiedObjects).Execute();
        }

        /// <summary>
        ///     Gets all the <see cref="SettingsObject"/>s in the <para>NodeSettings</para>
        ///     that have been modified.
        /// </summary>
        private void GetModifiedObjects()
        {
            _modifiedObjects = new List<ModifiedObject>();

            var action = new Action<object, IEnumerable<NodeSettingsPathEntry>>((setting, path) =>
            {
                var settingsObject = setting as SettingsObject;

                if (settingsObject != null)
                {
                    // Every settings object in the tree must have been set up by TrackSettings
                    // first; an untracked object aborts generation with an exception.
                    var tracker = settingsObject.SetPropertyBehavior as ModifiedTracker;

                    if (tracker == null)
                    {
                        throw new Exception();
                    }

                    // Unmodified objects are skipped, so an empty changeset results when nothing
                    // was touched.
                    if (tracker.IsNew || tracker.IsModified)
                    {
                        _modifiedObjects.Add(new ModifiedObject(settingsObject, path));
                    }
                }
            });

            // The generator consumes objects in visiting order, which keeps parent paths created
            // before their descendants.
            new NodeSettingsVisitor().VisitSettings(_originalSettings, action);
        }
    }
}
