/*
 * Exercises node-settings trees in four ways. It generates a changeset from edits made after
 * ChangesetGenerator.TrackSettings, and merges one tree into another with
 * ApplyNodeSettingsChangesTask. It also round-trips trees and gift options through
 * BinarySerializer, and applies a changeset with ChangesetApplyTask. CreateSettings gives each
 * test a fresh tree of brand 1 and tax 5 at 6.5 holding item 11, so no test sees another's edits.
 * Generated changesets are checked through their XML, where a value appears only if it was
 * recorded as a change.
 */
using System.Linq;
using Pos.Settings;
using Pos.Settings.Changes;
using Pos.Settings.Changes.Apply;
using Pos.Settings.Changesets;
using Pos.Settings.Utilities;
using Xunit;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Enterprise.Tests.PosSettings
{
    /// <summary>Changesets of an edited node-settings tree (171) and merging one tree into another (170).</summary>
    public class NodeSettingsChangesetTests
    {
        private static NodeSettings CreateSettings()
        {
            var settings = new NodeSettings { Options = new Options() };
            settings.Brands.Add(new Brand { Id = 1, Name = "House" });
            var tax = new Tax { Id = 5, Name = "State", Amount = 6.5m };
            tax.ModifierItems.Add(new TaxItem { Id = 11, ItemId = 11 });
            settings.Taxes.Add(tax);
            return settings;
        }

        [Fact]
        public void AnEditedTreeGivesAChangesetOfItsEdits()
        {
            var settings = CreateSettings();
            // Tracking has to start before the edits, because only changes made after this call
            // reach the generated changeset.
            ChangesetGenerator.TrackSettings(settings);

            settings.Taxes[0].Amount = 7.25m;
            var brand = new Brand { Id = 2 };
            // The new brand is tracked before its name is set, so the name is recorded as part of
            // a new record.
            ChangesetGenerator.TrackSettings(brand);
            brand.Name = "Express";
            settings.Brands.Add(brand);

            var task = new GenerateChangesetTask(settings);
            task.Execute();

            var xml = XmlSerializer.WriteObject("Changeset", task.Changeset);
            Assert.Contains("7.25", xml);
            Assert.Contains("Express", xml);
            // House is absent because the untouched brand 1 does not appear in the changeset at
            // all.
            Assert.DoesNotContain("House", xml);
        }

        [Fact]
        public void ARecordCreatedAndDeletedInTheSameSessionIsLeftOutOfTheChangeset()
        {
            var settings = CreateSettings();
            ChangesetGenerator.TrackSettings(settings);
            var brand = new Brand { Id = 2 };
            ChangesetGenerator.TrackSettings(brand);
            brand.Name = "Express";
            settings.Brands.Add(brand);
            // Marking the new brand deleted before the changeset is generated cancels its
            // creation, so neither the add nor the delete is emitted.
            brand.IsDeleted = true;

            var task = new GenerateChangesetTask(settings);
            task.Execute();

            // The tax and brand 1 are untouched as well, so nothing remains at all.
            Assert.Empty(task.Changeset.Items);
        }

        [Fact]
        public void ApplyingATreeCopiesEditsAndNewRecordsIntoTheTarget()
        {
            var target = CreateSettings();
            var source = CreateSettings();
            source.Taxes[0].Amount = 7.25m;
            source.Taxes[0].ModifierItems.Add(new TaxItem { Id = 12, ItemId = 12 });
            source.Brands.Add(new Brand { Id = 2, Name = "Express" });
            // Collects each settings object that the apply creates in the target, through the
            // callback passed to ApplyChanges.
            var created = new System.Collections.Generic.List<SettingsObject>();

            // Both trees start equal, and the source differs by a new amount, an extra tax item 12
            // and brand 2; these are what the target should gain.
            new ApplyNodeSettingsChangesTask(target).ApplyChanges(source, created.Add);

            Assert.Equal(7.25m, target.Taxes[0].Amount);
            Assert.Equal(new[] { 11, 12 }, target.Taxes[0].ModifierItems.Select(i => i.ItemId));
            Assert.Equal(new[] { "House", "Express" }, target.Brands.Select(b => b.Name));
            // The new brand in the target is a separate object, not the source's instance, and it
            // is the one reported through the callback.
            Assert.NotSame(source.Brands[1], target.Brands[1]);
            Assert.Contains(target.Brands[1], created);
        }

        [Fact]
        public void ATreeComesBackFromItsBinaryForm()
        {
            // A derived promotion type and a printer group's routing override are added, so the
            // round trip must restore the concrete types inside nested lists.
            var settings = CreateSettings();
            var coupon = new CouponPromotion { Id = 3, Name = "Two off", Amount = 2m, IsActive = true };
            coupon.DiscountedItemIds.Add(new PromotionEligibleItem { Id = 40, ItemId = 40 });
            settings.Promotions.Add(coupon);
            var group = new PrinterGroup { Id = 4, Name = "Bar" };
            group.RoutingOverrides.Add(new PrinterGroupDestinationRoutingOverride { Id = 1, DestinationId = 9 });
            settings.PrinterGroups.Add(group);

            var copy = BinarySerializer.ReadObject<NodeSettings>(BinarySerializer.WriteObject(settings));

            Assert.Equal("House", Assert.Single(copy.Brands).Name);
            Assert.Equal(6.5m, copy.Taxes[0].Amount);
            Assert.Equal(11, Assert.Single(copy.Taxes[0].ModifierItems).ItemId);
            var promotion = Assert.IsType<CouponPromotion>(Assert.Single(copy.Promotions));
            Assert.Equal(2m, promotion.Amount);
            Assert.Equal(40, Assert.Single(promotion.DiscountedItemIds).ItemId);
            var routing = Assert.IsType<PrinterGroupDestinationRoutingOverride>(Assert.Single(copy.PrinterGroups[0].RoutingOverrides));
            Assert.Equal(9, routing.DestinationId);
        }

        [Fact]
        public void AnSvsGiftOptionWithoutMerchantAndStoreNumbersIsWritten()
        {
            // Only DivisionNumber is set; the round trip still completes, and the unset
            // MerchantNumber reads back empty.
            var copy = BinarySerializer.ReadObject<SvsGiftOptions>(BinarySerializer.WriteObject(new SvsGiftOptions { DivisionNumber = "12" }));

            Assert.Equal("12", copy.DivisionNumber);
            Assert.Empty(copy.MerchantNumber);
        }

        [Theory]
        [InlineData(ChangesetApplyOptions.None, false)]
        [InlineData(ChangesetApplyOptions.TriggerSettingsChanged, true)]
        public void AnAppliedChangesetReachesTheTrackedEditsOnlyWhenItTriggersSettingsChanged(ChangesetApplyOptions options, bool tracked)
        {
            // With the None option the applied amount changes the tree but is not recorded by
            // tracking, so the generated changeset lacks 7.25. With TriggerSettingsChanged the
            // change is recorded and does appear.
            var settings = CreateSettings();
            ChangesetGenerator.TrackSettings(settings);
            var tax = new EditItem();
            tax.Properties.Add(new Property("Id", "5"));
            tax.Properties.Add(new Property("Amount", "7.25"));
            var taxes = new TargetItem("Taxes");
            taxes.Children.Add(tax);
            var changeset = new Changeset(Scope.Location);
            changeset.Items.Add(taxes);

            // For this changeset, which sets tax 5's Amount to 7.25, Execute returns an empty
            // result.
            Assert.Empty(new ChangesetApplyTask(changeset, settings, options).Execute());

            Assert.Equal(7.25m, settings.Taxes[0].Amount);
            var task = new GenerateChangesetTask(settings);
            task.Execute();
            Assert.Equal(tracked, XmlSerializer.WriteObject("Changeset", task.Changeset).Contains("7.25"));
        }
    }
}
