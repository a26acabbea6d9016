/*
 * Turns two version 19 kitchen option properties into per-record edits appended to the changeset.
 * PrioritizeSubsequentSends becomes a PrioritizeSubsequentItems edit on each non-deleted kitchen
 * queue, and SubsequentSendTextIndication is copied onto each kitchen view. Execute reads settings
 * and changeset through the supplied lambdas and stops when settings are null.
 */
using System;
using System.Linq;

namespace Pos.Settings.Changes.Conversion.V20
{
    using PrioritizeSubsequentItems = Pos.PrioritizeSubsequentItems;

    public class KitchenOptionsConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        private readonly Func<Changeset> _getChangeset;
        [ThreadStatic]
        private static ILocationSettings _settings;
        [ThreadStatic]
        private static Changeset _changeset;

        public KitchenOptionsConversion(string path, Func<ILocationSettings> getSettings, Func<Changeset> getChangeset)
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

            UpdatePrioritizeSubsequentSendsProperty(item);
            UpdateSubsequentSendTextIndicationProperty(item);
        }

        private void UpdatePrioritizeSubsequentSendsProperty(Item item)
        {
            // Only Edit items go on; any other item type returns here.
            if (item.Type != ItemType.Edit && item.Type != ItemType.Edit)
            {
                return;
            }

            Property property = ((ParentItem)item).Properties.FirstOrDefault(i => i.Name == "PrioritizeSubsequentSends");
            if (property == null)
            {
                return;
            }
            // A value that does not parse as a boolean leaves the flag false. "True" gives
            // Adjacent, while "yes" or an empty value gives EndOfQueue.
            bool.TryParse(property.Value, out bool prioritizeSubsequentSends);

            Property prioritizeSubsequentItems = new Property("PrioritizeSubsequentItems",
                    prioritizeSubsequentSends ? PrioritizeSubsequentItems.Adjacent.ToString() : PrioritizeSubsequentItems.EndOfQueue.ToString());

            // One KitchenQueues target holds an edit per queue, and it is appended even when no
            // queue qualifies.
            TargetItem targetItem = new TargetItem("KitchenQueues");
            
            foreach (var queue in _settings.KitchenQueues.Values.Where(queue => queue.IsDeleted == false))
            {
                Properties properties = new Properties();
                properties.Add(new Property("Id", queue.Id.ToString()));
                // The same Property instance is added to every queue's edit item.
                properties.Add(prioritizeSubsequentItems);
                targetItem.Children.Add(new EditItem(properties));
            }

            _changeset.Items.Add(targetItem);
        }

        private void UpdateSubsequentSendTextIndicationProperty(Item item)
        {
            if (item.Type != ItemType.Edit && item.Type != ItemType.Edit)
            {
                return;
            }

            Property property = ((ParentItem)item).Properties.FirstOrDefault(i => i.Name == "SubsequentSendTextIndication");
            if (property == null)
            {
                return;
            }

            TargetItem targetItem = new TargetItem("KitchenViews");
            // Unlike the queue loop, views are not filtered, and the option's own property
            // instance is attached to each view's edit.
            foreach (var kitchenView in _settings.KitchenViews.Values)
            {
                Properties properties = new Properties();
                properties.Add(new Property("Id", kitchenView.Id.ToString()));
                properties.Add(property);
                targetItem.Children.Add(new EditItem(properties));
            }

            _changeset.Items.Add(targetItem);
        }
    }
}
