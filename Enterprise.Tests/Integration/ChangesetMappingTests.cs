/*
 * Checks the AutoMapper profile that converts changesets between the settings model and the
 * changeset service's contract types in both directions, including the nested tree of targets and
 * new items. The mapper is built once per test instance from ChangesetProfile alone.
 */
using System;
using System.Linq;
using AutoMapper;
using ChangesetService.Contracts.Mappers;
using Pos.Settings.Changes;
using Xunit;
using Contract = ChangesetService.Contracts;

namespace Enterprise.Tests.Integration
{
    /// <summary>Changesets between the settings model and the changeset service's contracts (101's profile).</summary>
    public class ChangesetMappingTests
    {
        private readonly IMapper _mapper = new MapperConfiguration(c => c.AddProfile<ChangesetProfile>()).CreateMapper();

        [Fact]
        public void AChangeset_MapsToTheContractAndBack_WithItsItemTree()
        {
            var target = new TargetItem { Name = "Items" };
            // A target holding one new item with two name-value properties; the price stays a
            // string through both mappings.
            target.Children.Add(new NewItem("Item", new Properties(new[] { new Property("Name", "Soda"), new Property("Price", "1.50") })));
            var changeset = new Changeset(Scope.Location, Guid.NewGuid(), "Menu", new Items { target }, 7);

            var contract = _mapper.Map<Contract.Changeset>(changeset);
            var contractTarget = contract.Items.Single();
            Assert.Equal(Contract.ChangesetItemType.Target, contractTarget.Type);
            Assert.Equal("Item", contractTarget.Items.Single().NewItemType);
            Assert.Equal("1.50", contractTarget.Items.Single().Properties.Single(i => i.Name == "Price").Value);

            // Mapping back rebuilds the concrete TargetItem and NewItem types from the contract's
            // Type field and keeps the version.
            var back = _mapper.Map<Changeset>(contract);
            var newItem = (NewItem)((TargetItem)back.Items.Single()).Children.Single();
            Assert.Equal(7, back.Version);
            Assert.Equal("Soda", newItem.Properties.Single(i => i.Name == "Name").Value);
        }

        [Fact]
        public void AnItemTypeTheSettingsModelLacks_IsRefused()
        {
            // A raw type value the settings model has no item for; AutoMapper wraps the
            // NotSupportedException raised while mapping it in its own mapping exception.
            var contract = new Contract.Changeset { Items = { new Contract.ChangesetItem { Type = (Contract.ChangesetItemType)9 } } };

            var error = Assert.Throws<AutoMapperMappingException>(() => _mapper.Map<Changeset>(contract));
            Assert.IsType<NotSupportedException>(error.InnerException);
        }
    }
}
