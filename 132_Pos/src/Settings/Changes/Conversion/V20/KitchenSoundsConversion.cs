/*
 * Upgrades each new or edited kitchen sound item. It supplies a Name and a Trigger when they are
 * missing and renames the two version 19 trigger values to version 20 ones. When the sound is tied
 * to a destination, it adds a ValidDestinations child target, sets LimitDestinations, and may
 * rename the sound after the destination. Settings come from the supplied lambda and are used only
 * to look up destination names; Execute stops when they are null.
 */
using System;
using System.Linq;

namespace Pos.Settings.Changes.Conversion.V20
{
    using TriggerPromptType = Pos.TriggerPromptType;

    public class KitchenSoundsConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        [ThreadStatic]
        private static ILocationSettings _settings;

        public KitchenSoundsConversion(string path, Func<ILocationSettings> getSettings) : base(path)
        {
            _getSettings = getSettings;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();
            if (_settings == null)
            {
                return;
            }

            UpdateKitchenSounds(item);
        }

        private void UpdateKitchenSounds(Item item)
        {
            if (item.Type != ItemType.Edit && item.Type != ItemType.New)
            {
                return;
            }

            if (!(item is PropertiedItem propertiedItem))
            {
                return;
            }

            // For example, a sound with Id 3 and no Name gets "Kitchen Sound 3".
            if (propertiedItem.Properties?.FirstOrDefault(i => i.Name == "Name") == null) //If the 19 version of the changeset does not have a Name.
            {
                propertiedItem.Properties?.Add(new Property("Name", "Kitchen Sound " + //Add it and use the API 19 Id property to set the name
                                                   propertiedItem?.Properties?.FirstOrDefault(i => i.Name == "Id")?.Value));
            }

            if (propertiedItem.Properties?.FirstOrDefault(i => i.Name == "Trigger") == null)
            {
                propertiedItem.Properties?.Add(new Property("Trigger", TriggerPromptType.Always.ToString()));
            }

            // Not null here when Properties exists, because the step above adds a Trigger if none
            // was present.
            var triggerProperty = propertiedItem.Properties?.FirstOrDefault(i => i.Name == "Trigger");

            string triggerNameAppend = "";
            // Any other trigger value is kept as it is, and the empty suffix then blocks the
            // destination rename further down.
            switch (triggerProperty.Value)
            {
                case "OrderSent":
                    triggerNameAppend = " - Always";
                    triggerProperty.Value = TriggerPromptType.Always.ToString();
                    break;
                case "OrderSentWithEmptyQueues":
                    triggerNameAppend = " - Empty Displays Only";
                    triggerProperty.Value = TriggerPromptType.EmptyDisplaysOnly.ToString();
                    break;
            }

            // Only parent items can take the ValidDestinations child target, so plain propertied
            // items stop after the trigger update.
            if (propertiedItem is ParentItem)
            {
                // A missing or non-integer DestinationId skips the destination step entirely.
                if (int.TryParse(propertiedItem.Properties?.FirstOrDefault(i => i.Name == "DestinationId")?.Value, out int destinationId))
                {
                    if (destinationId == 0) //If ths KitchenSounds is not plug to a specific Dest
                    {
                        return;
                    }

                    // The new item carries the destination id under both Id and DestinationId.
                    TargetItem destTargetItem = new TargetItem("ValidDestinations")
                    {
                        Children = new Items()
                    };

                    if (destinationId != 0)
                    {
                        Properties insertProperty = new Properties();
                        destTargetItem.Children.Add(new NewItem(insertProperty)); //Create the new item to wrap the destination id

                        string destName = _settings?.Destinations?.Values?.FirstOrDefault(i => i.Id == destinationId)?.Name; //Find the name of the destination.

                        Property nameProperty = propertiedItem.Properties?.FirstOrDefault(i => i.Name == "Name"); //Update the name of the KitchenSound to include the name of the destination to the name
                        insertProperty.Add(new Property("Id", destinationId.ToString()));
                        insertProperty.Add(new Property("DestinationId", destinationId.ToString()));
                        // Without a destination name or a renamed trigger, the name is left as it
                        // is.
                        if (nameProperty != null && !string.IsNullOrEmpty(destName) && !string.IsNullOrEmpty(triggerNameAppend))
                        {
                            // For example, destination 4 named "Grill" with trigger OrderSent
                            // gives the name "Grill - Always". This replaces any earlier name,
                            // including a generated "Kitchen Sound" one.
                            nameProperty.Value = destName + triggerNameAppend;
                        }

                        // Added only when a destination was attached, so sounds with destination 0
                        // get no LimitDestinations property from this conversion.
                        propertiedItem.Properties?.Add(new Property("LimitDestinations", "True"));

                        (propertiedItem as ParentItem).Children.Add(destTargetItem);
                    }
                }
            }
        }
    }
}
