/*
 * Moves key-ingredient summary data out of kitchen queue items into separate
 * KitchenKeyIngredientSummaries targets appended to the changeset, then links newly created
 * summaries to kitchen terminals. Execute copies the settings and changeset from the supplied
 * lambdas into thread-static fields that both private methods read, and does nothing when settings
 * are null. ConvertKitchenKeyIngredientSummaries walks each queue item under every KitchenQueues
 * target, builds one summary item per queue that carries key-ingredient data, and strips that data
 * from the queue. For each summary it creates as new,
 * AddKitchenKeyIngredientSummaryToKitchenDisplay writes the summary Id onto matching terminals,
 * either in an existing Terminals target or in a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Settings.Changes.Conversion.V20
{

    public class KeyIngredientsConversion : ChangesetConversion
    {
        /// <summary>
        /// Invoked on each Execute, so the values reflect whatever the owning converter has set for
        /// the current thread.
        /// </summary>
        private readonly Func<ILocationSettings> _getSettings;
        private readonly Func<Changeset> _getChangeset;
        [ThreadStatic]
        private static ILocationSettings _settings;
        [ThreadStatic]
        private static Changeset _changeset;

        public KeyIngredientsConversion(string path, Func<ILocationSettings> getSettings, Func<Changeset> getChangeset)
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

            ConvertKitchenKeyIngredientSummaries();
        }

        private void ConvertKitchenKeyIngredientSummaries()
        {
            // Materialized with ToList so the targets appended to _changeset.Items inside the loop
            // do not alter the sequence being walked.
            var kitchenQueues = _changeset.Items.Where(i => (i as TargetItem)?.Name == "KitchenQueues").ToList();

            TargetItem kitchenKeyIngredientSummaries = _changeset.Items.FirstOrDefault(i => (i as TargetItem)?.Name == "KitchenKeyIngredientSummaries") as TargetItem;
            TargetItem targetItem;
            int keyIngredientNumInserted = 0;

            // The summary targets are added to this same changeset, so a later Execute call
            // returns here once any summary has been written, and the queues are not processed
            // again.
            if (kitchenQueues == null || kitchenQueues.Any() == false || kitchenKeyIngredientSummaries != null) //the kitchenQueues are null or there are no kitchenQueues... OR we already have KitchenKeyIngredientSummaries present
            {
                return;
            }

            foreach (Item queuesParentTarget in kitchenQueues)
            {
                foreach (Item queeuParentItem in ((TargetItem)queuesParentTarget)?.Children)
                {
                    if (queeuParentItem is ParentItem queueItem)
                    {
                        // A queue counts as having key-ingredient data if any child target name or
                        // any property name contains "KeyIngredient". Otherwise it is skipped and
                        // no summary Id is consumed.
                        if (!queueItem.Children.Any(i => ((TargetItem)i).Name.Contains("KeyIngredient"))
                            && !queueItem.Properties.Any(i => i.Name.Contains("KeyIngredient"))) //If there are no Key Ingredients on this kitchen queue
                        {
                            continue;
                        }

                        targetItem = new TargetItem("KitchenKeyIngredientSummaries");
                        PropertiedItem keyIngredient = null;

                        string queueName = string.Empty;
                        // When the queue has no parsable Id, queueId stays 0 and queueName stays
                        // empty. When no settings queue has that Id, queueName becomes null.
                        if (int.TryParse(queueItem?.Properties.FirstOrDefault(j => j.Name == "Id")?.Value, out int queueId))
                        {
                            queueName = _settings.KitchenQueues.Values.FirstOrDefault(i => i.Id == queueId)?.Name;
                        }

                        // An existing summary with the same name as the queue is reused, so its Id
                        // is kept and the item becomes an edit rather than a new one.
                        var match = _settings.KitchenKeyIngredientSummaries?.Values.FirstOrDefault(i => i.Name == queueName);

                        // The counter advances for every queue that reaches this line, matched or
                        // not, so Ids stay distinct within one pass. With GetNextId returning 7,
                        // the first queue gets 7 and the second gets 8.
                        var nextId = _settings.KitchenKeyIngredientSummaries.GetNextId() + keyIngredientNumInserted++;
                        Properties properties = new Properties();
                        properties.Add(new Property("Id", match?.Id.ToString() ?? nextId.ToString()));

                        // A display location of "None" yields a delete item that carries only the
                        // Id. In that case the queue's key-ingredient properties and children stay
                        // on it.
                        if (queueItem.Properties.FirstOrDefault(j => j.Name == "KeyIngredientSummaryDisplayLocation")?.Value == "None")
                        {
                            keyIngredient = new DeleteItem(properties);
                        }
                        else
                        {
                            properties.Add(new Property("Name", queueName)); //Add the kitchen key summary name
                            // Copies the properties whose names contain "KeyIngredientSummary",
                            // plus ShowEmptyBin. They are removed from the queue further down.
                            properties.AddRange(queueItem?.Properties
                                .Where(i => i.Name.Contains("KeyIngredientSummary") || i.Name == "ShowEmptyBin")); //Add all the properties from the kitchen queue that start with KeyIngredientSummary or Show Empty BIn

                            if (match == null)
                            {
                                keyIngredient = new NewItem(properties); //Pass the properties to a new item
                            }
                            else
                            {
                                keyIngredient = new EditItem(properties); //Pass the properties to an edit item
                            }

                            foreach (Item child in queueItem?.Children)
                            {
                                TargetItem targetChild = child as TargetItem;
                                if (targetChild?.Name.Contains("KeyIngredient") == true) //Add all the KeyIngredients
                                {
                                    // Only children of the KeyIngredientSummaries target are
                                    // renamed, from KeyIngredientSummaryId to KeyIngredientId.
                                    // Other key-ingredient targets move unchanged.
                                    if (targetChild.Name == "KeyIngredientSummaries")
                                    {
                                        foreach (var keyIngredientChild in targetChild.Children)
                                        {
                                            (keyIngredientChild as ParentItem)?.Properties.ForEach(i =>
                                            {
                                                i.Name = i.Name == "KeyIngredientSummaryId" ? "KeyIngredientId" : i.Name;
                                            });
                                        }
                                    }
                                    (keyIngredient as ParentItem).Children.Add(targetChild);
                                }
                            }
                            // Runs after those children were attached to the summary item, so each
                            // key-ingredient target ends up under the summary and no longer under
                            // the queue.
                            queueItem?.Children.RemoveAll(i => ((TargetItem)i).Name.Contains("KeyIngredient")); //Removed the now combined key ingredients with the properties
                            queueItem?.Properties.RemoveAll(i => i.Name.Contains("KeyIngredientSummary") || i.Name == "ShowEmptyBin"); //Removed the now combined properties with KeyIngredients
                        }

                        targetItem.Children.Add(keyIngredient);

                        // Only summaries created from scratch are written onto terminals. Edits
                        // and deletes add no terminal property.
                        if (match == null && keyIngredient is NewItem)
                        {
                            AddKitchenKeyIngredientSummaryToKitchenDisplay(queueId, nextId); //Update the loading/alert lights
                        }

                        // Each converted queue gets its own KitchenKeyIngredientSummaries target
                        // holding one item.
                        _changeset.Items.Add(targetItem); //Add the key ingredients to the items for the change set diff
                    }
                }
            }
        }

        private void AddKitchenKeyIngredientSummaryToKitchenDisplay(int kitchenQueueId, int kitchenKeyIngredientSummary)
        {
            // A terminal is linked when its primary kitchen view shows this queue. Views and
            // terminals are read from the settings, not from the changeset.
            var views = _settings.KitchenViews.Values.Where(k => k.QueueId == kitchenQueueId).ToList();
            var terminals = _settings.Terminals.Values.OfType<Pos.Clients.KitchenTerminal>().ToList();

            foreach (var view in views)
            {
                foreach (var terminal in terminals.Where(i => i.PrimaryKitchenViewId == view.Id))
                {
                    // Only the child of the matched Terminals target for this terminal gets the
                    // property, even when that target holds several terminals.
                    Item terminalItem = _changeset.Items.FirstOrDefault(i => (i as TargetItem)?.Name == "Terminals" &&
                                                                             (i as TargetItem).Children.Exists(k => ((ParentItem)k).Properties.Exists(j => j.Name == "Id" && j.Value == terminal.Id.ToString())));

                    // If the changeset already edits this terminal, the summary Id is appended to
                    // that item so the terminal appears only once. Otherwise a separate Terminals
                    // target with an edit item is added.
                    if (terminalItem != null)
                    {
                        ((ParentItem)((TargetItem)terminalItem).Children.First(k => ((ParentItem)k).Properties.Exists(j => j.Name == "Id" && j.Value == terminal.Id.ToString()))).Properties.Add(
                            new Property("KitchenKeyIngredientSummaryId", kitchenKeyIngredientSummary.ToString()));
                    }
                    else
                    {
                        TargetItem targetItem = new TargetItem("Terminals");
                        EditItem update = new EditItem(new Properties
                        {
                            new Property("Id", terminal.Id.ToString()),
                            new Property("KitchenKeyIngredientSummaryId", kitchenKeyIngredientSummary.ToString())
                        });
                        targetItem.Children.Add(update);
                        _changeset.Items.Add(targetItem);
                    }
                }
            }
        }
    }
}
