/*
 * Builds changesets in an old format by hand, runs them through ChangesetConversionManager.Convert
 * together with location settings, and checks the edits that the conversion rewrote in place. The
 * two builders, Target and Edit, assemble the item tree that each test nests under Options or
 * ItemGroups. Tests keep references to the inner items so they can inspect them after Convert
 * mutates them. The location settings passed alongside supply data the converters read, such as
 * the ids an item group already holds or a destination's name.
 */
using System.Linq;
using Pos.Settings.Changes;
using Pos.Settings.Changes.Conversion;
using Xunit;
using LocationSettings = Pos.Settings.LocationSettings;

namespace Enterprise.Tests.PosSettings
{
    /// <summary>Upgrading an old changeset through the changeset converters of 132 (ChangesetConversionManager).</summary>
    public class ChangesetConversionTests
    {
        /// <summary>
        /// Wraps children under a named target node. The nesting of these names is the path the
        /// converters follow, so Target("Options", Target("Ordering", ...)) addresses the ordering
        /// options.
        /// </summary>
        private static TargetItem Target(string name, params Item[] children)
        {
            var target = new TargetItem(name);
            target.Children.AddRange(children);
            return target;
        }

        /// <summary>
        /// Returns an edit that carries only the given properties; callers add children afterwards
        /// where a test needs them.
        /// </summary>
        private static EditItem Edit(params Property[] properties)
        {
            var edit = new EditItem();
            edit.Properties.AddRange(properties);
            return edit;
        }

        [Fact]
        public void AVersion15ChangesetGetsTheLaterFormsOfItsEdits()
        {
            var settings = new LocationSettings();
            // The group already holds item 9, so of the changeset's two new ids, 9 and 14, only 14
            // should survive conversion.
            settings.ItemGroups.Add(12, new Pos.ItemGroup { Id = 12 });
            settings.ItemGroups[12].ItemIds.Add(9);

            var ordering = Edit(new Property("UseConversationalOrdering", "True"), new Property("EnableModifierCodeIcons", "False"));
            var group = Edit(new Property("Id", "12"));
            group.Children.Add(Target("ItemIds", new NewItem(new Properties { new Property("Value", "9") }), new NewItem(new Properties { new Property("Value", "14") })));
            var changeset = new Changeset(Scope.Location) { Version = 15 };
            changeset.Items.Add(Target("Options", Target("Ordering", ordering)));
            changeset.Items.Add(Target("ItemGroups", group));

            // Convert rewrites the changeset's items in place and raises its Version, so the
            // assertions below read the same ordering and group objects built above.
            ChangesetConversionManager.Convert(changeset, settings);

            Assert.Equal(28, changeset.Version);
            // The old switch seeds the two options that replace it, keeping one already present.
            Assert.Equal(new[] { "EnableModifierCodeIcons=False", "EnableModifierOrderingToggle=True" },
                ordering.Properties.Select(i => i.Name + "=" + i.Value).OrderBy(i => i));
            // An item the group already holds is not added twice.
            var added = ((TargetItem)group.Children.Single()).Children.Cast<NewItem>();
            Assert.Equal(new[] { "14" }, added.Select(i => i.Properties.Single(p => p.Name == "Value").Value));
        }

        [Fact]
        public void AVersion19KitchenSoundKeepsItsDestinationWhenItsTriggerIsAlreadyNew()
        {
            var settings = new LocationSettings();
            // Destination 7, named Grill, exists in the settings so the converter can look up the
            // sound's DestinationId.
            settings.Destinations.Add(7, new Pos.Destination { Id = 7, Name = "Grill" });
            var sound = Edit(new Property("Id", "4"), new Property("Name", "Bell"), new Property("Trigger", "Always"), new Property("DestinationId", "7"));
            var changeset = new Changeset(Scope.Location) { Version = 19 };
            changeset.Items.Add(Target("Options", Target("Kitchen", Target("KitchenSounds", sound))));

            ChangesetConversionManager.Convert(changeset, settings);

            // The edited sound ends with LimitDestinations switched on and a single child target
            // holding one new item for destination 7.
            Assert.Equal("True", sound.Properties.Single(p => p.Name == "LimitDestinations").Value);
            var destination = (NewItem)((TargetItem)sound.Children.Single()).Children.Single();
            Assert.Equal("7", destination.Properties.Single(p => p.Name == "DestinationId").Value);
        }

        [Fact]
        public void AVersion19NewKitchenSoundGetsTheNewTriggerAndItsDestination()
        {
            var settings = new LocationSettings();
            settings.Destinations.Add(7, new Pos.Destination { Id = 7, Name = "Grill" });
            // Here the sound is added as a NewItem with the trigger OrderSent, unlike the edited
            // sound in the test above.
            var sound = new NewItem(new Properties { new Property("Id", "4"), new Property("Trigger", "OrderSent"), new Property("DestinationId", "7") });
            var changeset = new Changeset(Scope.Location) { Version = 19 };
            changeset.Items.Add(Target("Options", Target("Kitchen", Target("KitchenSounds", sound))));

            ChangesetConversionManager.Convert(changeset, settings);

            Assert.Equal("Always", sound.Properties.Single(p => p.Name == "Trigger").Value);
            // The name is built from the destination's name in the settings and the new trigger,
            // so "Grill" and "Always" give "Grill - Always".
            Assert.Equal("Grill - Always", sound.Properties.Single(p => p.Name == "Name").Value);
            var destination = (NewItem)((TargetItem)sound.Children.Single()).Children.Single();
            Assert.Equal("7", destination.Properties.Single(p => p.Name == "DestinationId").Value);
        }
    }
}
