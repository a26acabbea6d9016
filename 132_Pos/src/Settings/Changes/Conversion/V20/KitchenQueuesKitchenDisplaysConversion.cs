/*
 * Rewrites new LoadBalanceOverrides entries so that each one refers to kitchen views instead of
 * kitchen displays. For each display Id under a KitchenDisplays child, the matching non-deleted
 * kitchen terminal is looked up in the settings, and its primary kitchen view Id becomes a new
 * item in a KitchenViews target. That target then replaces the entry's children. Execute does
 * nothing unless both settings and changeset are available.
 */
using System;
using System.Linq;

namespace Pos.Settings.Changes.Conversion.V20
{
    public class KitchenQueuesKitchenDisplaysConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        private readonly Func<Changeset> _getChangeset;
        [ThreadStatic]
        private static Changeset _changeset;
        [ThreadStatic]
        private static ILocationSettings _settings;
        public KitchenQueuesKitchenDisplaysConversion(string path, Func<ILocationSettings> getSettings, Func<Changeset> getChangeset) : base(path)
        {
            _getChangeset = getChangeset;
            _getSettings = getSettings;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();
            _changeset = _getChangeset();

            if (_settings == null || _changeset == null)
            {
                return;
            }

            UpdateKitchenDisplaysToKitchenViews(item);
        }

        /// <summary>
        /// Items other than a LoadBalanceOverrides target pass through untouched.
        /// </summary>
        private void UpdateKitchenDisplaysToKitchenViews(Item item)
        {
            if (!(item is TargetItem))
            {
                return;
            }

            TargetItem targetParentItem = item as TargetItem;

            if (targetParentItem.Name != "LoadBalanceOverrides")
            {
                return;
            }

            if (targetParentItem.Children.Any()) //Only place that has children is New.
            {
                foreach (Item insertTargetItem in targetParentItem.Children)
                {
                    // A fresh KitchenViews target is built for each override entry, so entries
                    // never share view items.
                    TargetItem targetItem = new TargetItem("KitchenViews");
                    targetItem.Children = new Items();
                    if (insertTargetItem is ParentItem)
                    {
                        // The children list is replaced inside this loop. Foreach keeps
                        // enumerating the original collection, so after the last iteration the
                        // entry's only child is the KitchenViews target. Entries with no children
                        // are left as they were.
                        foreach (Item child in ((ParentItem)insertTargetItem).Children)
                        {
                            if (((TargetItem)child).Name == "KitchenDisplays")
                            {
                                foreach (Item td in ((TargetItem)child).Children)
                                {
                                    Properties properties = new Properties();
                                    // Display items whose Id does not parse as an integer
                                    // contribute no view.
                                    if (int.TryParse(((ParentItem)td).Properties?.FirstOrDefault(
                                        prop => prop.Name == "Id").Value, out int tempId))
                                    {
                                        // FirstOrDefault over the dictionary yields a default pair
                                        // when nothing matches, and its null Value is caught by
                                        // the check below.
                                        Pos.Clients.Terminal terminal =
                                            _settings.Terminals?.FirstOrDefault(t => t.Value.TerminalType == Pos.Clients.TerminalType.Kitchen &&
                                                                                           !t.Value.IsDeleted && t.Value.Id == tempId).Value;

                                        if (terminal != null)
                                        {
                                            // Two displays whose terminals share a primary view
                                            // produce two new items with the same Id.
                                            var primaryKitchenViewId = (terminal as Pos.Clients.KitchenTerminal).PrimaryKitchenViewId;
                                            properties.Add(new Property("Id", primaryKitchenViewId.ToString()));
                                            NewItem newItem = new NewItem(properties);
                                            targetItem.Children.Add(newItem);
                                        }
                                    }
                                }
                            }

                            (insertTargetItem as ParentItem).Children = new Items();
                            (insertTargetItem as ParentItem).Children.Add(targetItem);
                        }
                    }
                }
            }
        }
    }
}
