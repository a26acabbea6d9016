/*
 * Checks the two-way translation between location settings and node settings. A settings object
 * converted to node form and back must keep its brands, sections, printers, terminals, items and
 * options. A changeset translated to node names and back must regain its original names. The two
 * converters each build a new object through Execute, while ChangesetTranslator renames the given
 * changeset in place. The later asserts therefore read the same discount object that the first
 * call changed.
 */
using System;
using System.Linq;
using Pos;
using Pos.Settings.Changes;
using Pos.Settings.Translation.Changesets;
using Pos.Settings.Translation.Settings;
using Xunit;
using LocationSettings = Pos.Settings.LocationSettings;

namespace Enterprise.Tests.PosSettings
{
    /// <summary>Location settings (132) to node settings (170) and back, through the translators of 172.</summary>
    public class SettingsTranslationTests
    {
        [Fact]
        public void LocationSettingsComeBackFromTheirNodeForm()
        {
            var locationId = Guid.NewGuid();
            var settings = new LocationSettings { LocationId = locationId };
            settings.Brands.Add(1, new Brand { Id = 1, Name = "House" });
            settings.Sections.Add(4, new Section { Id = 4, Name = "Patio", OverrideTaxes = true });
            // A deleted section is included, and the node form still has two sections, so deleted
            // sections are carried over rather than dropped.
            settings.Sections.Add(5, new Section { Id = 5, Name = "Gone", IsDeleted = true });
            settings.Printers.Add(9, new Printer { Id = 9, Name = "Front", Model = PrinterModel.Epson_TM_T88, InterfaceType = InterfaceType.Ethernet, TcpIpAddress = "127.0.0.1" });
            // One terminal is added per DialogPlacementType value, with ids of 10 + value, so
            // every placement value makes the trip and is checked against its own terminal.
            var placements = (DialogPlacementType[])Enum.GetValues(typeof(DialogPlacementType));
            foreach (var placement in placements)
                settings.Terminals.Add(10 + (int)placement, new Pos.Clients.RegisterTerminal { Id = 10 + (int)placement, Name = placement.ToString(), Number = (short)(10 + (int)placement), DialogPlacementType = placement });
            // Only Burger has its own alternate kitchen name. Fries leaves it unset, which is what
            // the null in node form and the rename after the trip check.
            settings.Items.Add(1, new Pos.Item { Id = 1, Name = "Burger", AlternateKitchenName = "BRG" });
            settings.Items.Add(2, new Pos.Item { Id = 2, Name = "Fries" });

            // IgnoreOptions is set on both converters, so this test covers the collections only;
            // the next test covers options.
            var node = new LocationToNodeSettingsConverter(locationId, settings) { IgnoreOptions = true }.Execute();

            Assert.Equal("House", Assert.Single(node.Brands).Name);
            Assert.Equal(2, node.Sections.Count);
            Assert.True(node.Sections.Find(i => i.Id == 4).OverrideTaxes);
            // The node form stores null for an unset alternate kitchen name, not the item name
            // that the location form reports for it.
            Assert.Null(node.Items.Find(i => i.Id == 2).AlternateKitchenName);

            var back = new NodeToLocationSettingsConverter(node, locationId) { IgnoreOptions = true }.Execute();

            Assert.Equal("House", back.Brands[1].Name);
            Assert.Equal("Patio", back.Sections[4].Name);
            Assert.True(back.Sections[4].OverrideTaxes);
            Assert.Equal("127.0.0.1", back.Printers[9].TcpIpAddress);
            // The values are compared as ints in Enum.GetValues order, so a placement mapped to a
            // different value fails at its own position.
            Assert.Equal(placements.Select(i => (int)i), placements.Select(i => (int)((Pos.Clients.RegisterTerminal)back.Terminals[10 + (int)i]).DialogPlacementType));
            Assert.Equal("BRG", back.Items[1].AlternateKitchenName);
            // An item without an alternate kitchen name still has none: it follows the item's name.
            back.Items[2].Name = "Chips";
            Assert.Equal("Chips", back.Items[2].AlternateKitchenName);
        }

        [Fact]
        public void ADefaultLocationWithItsOptionsComesBackFromItsNodeForm()
        {
            var locationId = Guid.NewGuid();
            var settings = new LocationSettings { LocationId = locationId };
            settings.Options.Payment.Rounding.RoundingMethod = RoundingMethod.Nearest;
            settings.Options.Payment.CreditCard.RequireZipForManualEntryTerminalTypes = ValidTerminalType.Register | ValidTerminalType.Kiosk;

            // Without IgnoreOptions, the options go through the conversion in both directions.
            var node = new LocationToNodeSettingsConverter(locationId, settings).Execute();

            // The node side uses its own RoundingMethod enum from Pos.Settings, so this checks the
            // mapping between two enum types.
            Assert.Equal(Pos.Settings.RoundingMethod.Nearest, node.Options.Payment.Rounding.RoundingMethod);

            var back = new NodeToLocationSettingsConverter(node, locationId).Execute();

            Assert.Equal(RoundingMethod.Nearest, back.Options.Payment.Rounding.RoundingMethod);
            // A combined flags value must come back whole, not reduced to one of its flags.
            Assert.Equal(ValidTerminalType.Register | ValidTerminalType.Kiosk, back.Options.Payment.CreditCard.RequireZipForManualEntryTerminalTypes);
        }

        [Fact]
        public void AChangesetTakesTheNodeNamesAndComesBack()
        {
            var discount = new EditItem();
            discount.Properties.Add(new Property("Id", "3"));
            discount.Properties.Add(new Property("Active", "False"));
            var groups = new TargetItem("EligibleItemGroupIds");
            // Each new child of the id list carries its id in a Value property.
            groups.Children.Add(new NewItem(new Properties { new Property("Value", "7") }));
            discount.Children.Add(groups);
            var discounts = new TargetItem("Discounts");
            discounts.Children.Add(discount);
            var changeset = new Changeset(Scope.Location);
            changeset.Items.Add(discounts);
            changeset.Items.Add(new TargetItem("VideoGroups"));

            // ToNodeSettings edits the changeset in place, so discount and its children below are
            // the same objects, now renamed.
            ChangesetTranslator.ToNodeSettings(changeset);

            // Discounts keeps its name, and the VideoGroups target is renamed even though it has
            // no children.
            Assert.Equal(new[] { "Discounts", "KitchenVideoGroups" }, changeset.Items.Cast<TargetItem>().Select(i => i.Name));
            Assert.Equal(new[] { "Id", "IsActive" }, discount.Properties.Select(i => i.Name));
            var nodeGroups = (TargetItem)discount.Children.Single();
            Assert.Equal("EligibleItemGroups", nodeGroups.Name);
            // The single Value becomes both Id and ItemGroupId. The OrderBy sorts the pairs so
            // that the order of properties in the list is not tested.
            Assert.Equal(new[] { "Id=7", "ItemGroupId=7" }, ((NewItem)nodeGroups.Children.Single()).Properties.Select(i => i.Name + "=" + i.Value).OrderBy(i => i));

            ChangesetTranslator.ToLocationSettings(changeset);

            Assert.Equal("VideoGroups", ((TargetItem)changeset.Items[1]).Name);
            // Translating back restores the location names and turns Id and ItemGroupId back into
            // the one Value.
            Assert.Equal(new[] { "Id", "Active" }, discount.Properties.Select(i => i.Name));
            Assert.Equal(new[] { "Value=7" }, ((NewItem)((TargetItem)discount.Children.Single()).Children.Single()).Properties.Select(i => i.Name + "=" + i.Value));
        }
    }
}
