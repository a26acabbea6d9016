/*
 * Validates node-settings trees with ValidateNodeSettingsTask and repairs them with
 * ResolveValidationErrorsTask. CreateSettings, which the package tests also use, builds a minimal
 * tree: a location name and time zone, a cash tender chosen as the system tender, a section, a
 * lane, an active terminal, a revenue center, item 11 and tax 5 listing items 11 and 12. Tests add
 * records to this tree and compare the error count or particular messages. A task can be executed
 * again after the tree changes, and each run reports on the tree as it stands at that moment.
 */
using System;
using System.Linq;
using Pos.Settings;
using Pos.Settings.ErrorResolution;
using Pos.Settings.Validation;
using Pos.Settings.Validation.Messages;
using Xunit;

namespace Enterprise.Tests.PosSettings
{
    /// <summary>Validating a node-settings tree (173) and resolving its errors (096).</summary>
    public class NodeSettingsValidationTests
    {
        /// <summary>A tree that validates without errors but for the tax's item 12, which no item holds.</summary>
        internal static NodeSettings CreateSettings()
        {
            var settings = new NodeSettings { Options = new Options() };
            settings.Options.Location.Name = "Main Street";
            settings.Options.Location.TimeZoneId = "UTC";
            // TenderId 1 points at the cash tender added on the next line.
            settings.Options.System.TenderId = 1;
            settings.Tenders.Add(new Tender { Id = 1, Name = "Cash", Type = TenderType.Cash, IsActive = true });
            settings.Sections.Add(new Section { Id = 1, Name = "Dining" });
            settings.Lanes.Add(new Lane { Id = 1, Name = "Counter" });
            // The terminal refers to section 1 and lane 1, both added above.
            settings.Terminals.Add(new RegisterTerminal { Id = 1, Name = "Front", Number = 1, IsActive = true, AllowMaster = true, SectionId = 1, LaneId = 1 });
            settings.RevenueCenters.Add(new RevenueCenter { Id = 1, Name = "Food" });
            settings.Items.Add(new Item { Id = 11, Name = "Fries", RevenueCenterId = 1 });
            var tax = new Tax { Id = 5, Name = "State", Amount = 6.5m };
            tax.ModifierItems.Add(new TaxItem { Id = 11, ItemId = 11 });
            // No item has the id 12, so this entry is the tree's one error.
            tax.ModifierItems.Add(new TaxItem { Id = 12, ItemId = 12 });
            settings.Taxes.Add(tax);
            return settings;
        }

        private static NodeSettingsValidatorFactory CreateFactory(NodeSettings settings)
        {
            return new NodeSettingsValidatorFactory(settings, new Guid[0], new int[0], new Guid[0], new int[0]);
        }

        [Fact]
        public void AnUnknownItemIdIsTheTreesOneError()
        {
            var settings = CreateSettings();
            var validation = new ValidateNodeSettingsTask(settings, CreateFactory(settings));

            validation.Execute();

            Assert.Equal(1, validation.ErrorCount);
            // The only message of error severity is an IdNotFoundError, and its Source is the
            // tax's item 12 object itself.
            var error = Assert.IsType<IdNotFoundError>(validation.ValidationMessages.Single(i => i.Severity == ValidationMessageSeverity.Error));
            Assert.Same(settings.Taxes[0].ModifierItems[1], error.Source);
        }

        [Fact]
        public void ARoundUpCharityIsFaultedForItsItemsOwnDiscountOnly()
        {
            var settings = CreateSettings();
            // Item 20 is the charity's non-revenue item, and it starts without a discount.
            var donation = new Item { Id = 20, Name = "Donation", RevenueCenterId = 1, NonRevenueItem = true };
            settings.Items.Add(donation);
            settings.Discounts.Add(new Discount { Id = 20, Name = "Staff", IsActive = true });
            settings.Discounts.Add(new Discount { Id = 30, Name = "Happy hour", IsActive = true });
            settings.Charities.Add(new Charity { Id = 1, Name = "Round up", IsActive = true, RoundUp = true, NonRevenueItemId = 20 });
            var validation = new ValidateNodeSettingsTask(settings, CreateFactory(settings));
            // Searches for the charity's message about its item's discount, and is evaluated after
            // each Execute.
            Func<bool> discountFaulted = () => validation.ValidationMessages.OfType<SimpleValidationMessage>()
                .Any(i => i.Source == settings.Charities[0] && i.Message == "Item should not have any discount.");

            validation.Execute();
            // Discounts 20 and 30 both exist but neither is on item 20, so there is no fault, even
            // though discount 20 shares the item's id.
            Assert.False(discountFaulted());

            // Putting discount 30 on the item makes the same check find the message on the next
            // run.
            donation.DiscountId = 30;
            validation.Execute();
            Assert.True(discountFaulted());
        }

        [Fact]
        public void ADeletedModifierGroupItemIsNotValidated()
        {
            var settings = CreateSettings();
            var group = new ModifierGroup { Id = 1, Name = "Sides" };
            group.Items.Add(new ModifierGroupItem { Id = 1, ItemId = 11 });
            // Item 99 does not exist, but this entry is deleted and so not validated, which keeps
            // the count at the tree's one error.
            group.Items.Add(new ModifierGroupItem { Id = 2, ItemId = 99, IsDeleted = true });
            settings.ModifierGroups.Add(group);
            var validation = new ValidateNodeSettingsTask(settings, CreateFactory(settings));

            validation.Execute();

            Assert.Equal(1, validation.ErrorCount);
        }

        [Fact]
        public void ResolvingTheErrorsRemovesTheUnknownId()
        {
            var settings = CreateSettings();
            var factory = CreateFactory(settings);
            var validation = new ValidateNodeSettingsTask(settings, factory);
            validation.Execute();

            // The resolver takes the messages from the run above and the same factory, and edits
            // the tree in place.
            var resolve = new ResolveValidationErrorsTask(validation.ValidationMessages, settings, factory);

            Assert.True(resolve.Execute());
            // Only entries not marked deleted are compared, so item 12 may still sit in the list
            // flagged as deleted.
            Assert.Equal(new[] { 11 }, settings.Taxes[0].ModifierItems.Where(i => !i.IsDeleted).Select(i => i.ItemId));
            // Running validation again on the repaired tree gives no errors.
            validation.Execute();
            Assert.Equal(0, validation.ErrorCount);
        }
    }
}
