/*
 * Adds a JobNames property to a labor group item that lacks one. It looks up each child entry's Id
 * in the settings Jobs and joins the names it finds with commas. Execute reloads the per-thread
 * settings and changeset from the delegates and stops when settings are null. AddNamesToJobNames
 * then handles non-deleted propertied items. From21To22Converter registers this conversion for
 * "$/LaborGroups".
 */
namespace Pos.Settings.Changes.Conversion.V21
{
    using System;
    using Syrator.Foundation;
    using System.Linq;
    using System.Collections.Generic;

    /// <summary>
    /// Updates Labor Group objects in settings to have their corrosponding Job Names contained in a string
    /// </summary>
    public class LaborGroupJobNamesConversion : ChangesetConversion
    {
        private readonly Func<Changeset> _getChangeset;
        private readonly Func<ILocationSettings> _getSettings;
        [System.ThreadStatic]
        private static Changeset _changeset;
        [System.ThreadStatic]
        private static ILocationSettings _settings;

        public LaborGroupJobNamesConversion(string path, Func<ILocationSettings> getSettings, Func<Changeset> getChangeset)
            : base(path)
        {
            _getSettings = getSettings;
            _getChangeset = getChangeset;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();
            _changeset = _getChangeset();
            if (_settings == null)
            {
                return;
            }

            AddNamesToJobNames(item);
        }

        private void AddNamesToJobNames(Item item)
        {
            if (item.Type == ItemType.Delete )
            {
                return;
            }

            PropertiedItem laborGroupItem = item as PropertiedItem;
            if (laborGroupItem == null) return;

            var jobNamesProperty = laborGroupItem.Properties.FirstOrDefault(x => x.Name == "JobNames");

            // An existing JobNames property is kept even when empty, so repeated runs add no
            // duplicate.
            if (jobNamesProperty == null)
            {
                var jobNames = _settings.Jobs;

                List<string> proposedJobNames = new List<string>();
                if (item is ParentItem parentItem)
                {
                    var children = parentItem.Children;

                    // With no children, no JobNames property is added at all. With children whose
                    // Ids match no job, JobNames is added as an empty string.
                    if (children != null && children.Count > 0)
                    {
                        // Only the first child is read, cast to TargetItem, and its children hold
                        // the job references.
                        foreach (var child in (children[0] as TargetItem).Children)
                        {
                            var matchingName = child as PropertiedItem;
                            if (matchingName != null)
                            {
                                var laborGroupIdstr = matchingName.Properties.FirstOrDefault(x => x.Name == "Id")?.Value;

                                // Ids that are missing or are not integers are skipped. When no
                                // job has the Id, FirstOrDefault on the dictionary yields a
                                // default pair whose Value is null.
                                if (int.TryParse(laborGroupIdstr, out int laborGroupJobId))
                                {
                                    var job = jobNames.FirstOrDefault(jobsKV => jobsKV.Value.Id == laborGroupJobId).Value;
                                    if (job != null)
                                    {
                                        proposedJobNames.Add(job.Name);
                                    }
                                }
                            }
                        }
                        // Example: child Ids "3" and "5" that match jobs named Server and Host
                        // give JobNames "Server,Host", in child order.
                        laborGroupItem.Properties.Add(new Property("JobNames", string.Join(",", proposedJobNames)));
                    }
                }
            }
        }
    }
}
