/*
 * Checks a changeset package against node settings through both the validator and the publisher,
 * and checks that a location response keeps its request's context after a binary round trip. Both
 * package tests share one changeset, which adds item 12 under tax 5. They also share one settings
 * tree, built from the validation tests' tree with item 12 taken out of the tax, so the changeset
 * brings back the one error that tree contains. The validator reports that error and leaves the
 * tree listing item 11 only. The publisher, asked to resolve errors, returns no error, records its
 * resolution in the changeset and also leaves item 11 alone in the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ChangesetService.Contracts.ChangesetPackage;
using Pos.Changesets.State.Validation;
using Pos.Settings;
using Pos.Settings.ChangesetPackages.Publish;
using Pos.Settings.ChangesetPackages.Validation;
using Pos.Settings.Changes;
using Syrator.Foundation.Serialization;
using Xunit;
using LocationSettings = Pos.Settings.LocationSettings;

namespace Enterprise.Tests.PosSettings
{
    /// <summary>A changeset package checked against a location's node settings (102): applied, validated and reverted.</summary>
    public class ChangesetPackageTests
    {
        /// <summary>Adds item 12, which no item holds, to the tax of the validation tests' tree.</summary>
        private static Changeset CreateChangeset()
        {
            // ItemId 12 names no item in the tree, and that is what makes applying this changeset
            // fail validation.
            var taxItem = new NewItem(new Properties { new Property("Id", "12"), new Property("ItemId", "12") });
            var taxItems = new TargetItem("ModifierItems");
            taxItems.Children.Add(taxItem);
            // The edit finds the existing tax by its Id of 5, and its child target ModifierItems
            // carries the addition.
            var tax = new EditItem();
            tax.Properties.Add(new Property("Id", "5"));
            tax.Children.Add(taxItems);
            var taxes = new TargetItem("Taxes");
            taxes.Children.Add(tax);
            var changeset = new Changeset(Scope.Location);
            changeset.Items.Add(taxes);
            return changeset;
        }

        private static NodeSettings CreateSettings()
        {
            var settings = NodeSettingsValidationTests.CreateSettings();
            // Index 1 is the tax's item 12 in the shared tree, so only item 11 is left and any
            // error afterwards comes from the changeset.
            settings.Taxes[0].ModifierItems.RemoveAt(1);
            return settings;
        }

        [Fact]
        public void APackageThatBreaksTheSettingsFailsValidationAndLeavesThemAsTheyWere()
        {
            var settings = CreateSettings();
            // The empty id lists give the package no web content, images, other locations or
            // sounds to refer to.
            var arg = new ChangesetPackageValidatorArg
            {
                LocationSettings = new LocationSettings { LocationId = Guid.NewGuid() },
                WebContentIds = new List<Guid>(), ImageIds = new List<int>(), LocationIds = new List<Guid>(), SoundIds = new List<int>()
            };
            var validator = new ChangesetPackageValidator(arg, ChangesetApplyStateValidationProcessor.CreateForScheduledValidation());

            var result = validator.ValidateAgainstSettings(settings, CreateChangeset());

            // An ApplyFailed error with a single validation error, together with a tree that still
            // lists only item 11, shows the changeset's change was not kept in the settings.
            Assert.Equal(ChangesetLocationErrorCode.ApplyFailed, result.Error.Code);
            Assert.Single(result.Error.ValidateErrors);
            Assert.Equal(new[] { 11 }, settings.Taxes[0].ModifierItems.Select(i => i.ItemId));
        }

        [Fact]
        public void PublishingResolvesTheErrorsAndAddsTheFixesToTheChangeset()
        {
            var settings = CreateSettings();
            var arg = new ChangesetPackagePublisherArg
            {
                LocationSettings = new LocationSettings { LocationId = Guid.NewGuid() },
                WebContentIds = new List<Guid>(), ImageIds = new List<int>(), LocationIds = new List<Guid>(), SoundIds = new List<int>()
            };
            var publisher = new ChangesetPackagePublisher(arg, ChangesetApplyStateValidationProcessor.CreateForScheduledValidation(), new ChangesetPreapplyStateValidationProcessor());
            var changeset = CreateChangeset();

            // With autoResolveError the publisher resolves the error instead of returning it, and
            // it adds the resolution to the changeset.
            var error = publisher.ApplyToSettings(settings, changeset, autoResolveError: true);

            Assert.Null(error);
            Assert.Equal(2, changeset.Items.Count); // the package's edit and the resolution's
            Assert.Equal(new[] { 11 }, settings.Taxes[0].ModifierItems.Select(i => i.ItemId));
        }

        [Fact]
        public void TheResponseARequestCreatesGoesOnTheWireWithTheRequestsContext()
        {
            var request = new LocationValidatePackageRequest { CorrelationId = "validate", ContextLocationId = Guid.NewGuid() };
            // CreateResponse fills the response's context from the request; the assertions check
            // the correlation id, the location id and the Validate operation.
            var response = request.CreateResponse();
            response.Status = new Dictionary<Guid, PackageStatusDetails>();

            // The response is written and read back through the base type LocationResponseBase, so
            // its context has to survive serialization of the base type.
            var sent = BinarySerializer.ReadObject<LocationResponseBase>(BinarySerializer.WriteObject((LocationResponseBase)response));

            Assert.Equal("validate", sent.Context.CorrelationId);
            Assert.Equal(request.ContextLocationId, sent.Context.ContextLocationId);
            Assert.Equal(RequestTypes.Validate, sent.Context.Operation);
        }
    }
}
