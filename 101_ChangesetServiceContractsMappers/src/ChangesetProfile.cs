/*
 * Registers AutoMapper maps between the in-store request messages and the contract publish
 * requests in both directions. It also maps core changeset types to contract types, and contract
 * changesets and items back to core. Most pairs rely on name matching, but the polymorphic item
 * hierarchy goes through two hand-written converters. A core item is flattened into a single
 * ChangesetItem whose Type field records the subclass, and FromContractToCore reverses this by
 * switching on that field. Both converters recurse through child items, so a whole item tree maps
 * in one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Core = Pos.Settings.Changes;
using Contract = ChangesetService.Contracts;
using CorePublish = Pos.Settings.Changes.Publish;
using ContractPublish = ChangesetService.Contracts.ChangesetPackage;

namespace ChangesetService.Contracts.Mappers
{
    public class ChangesetProfile : Profile
    {
        public ChangesetProfile()
        {
            CreateMap<Pos.InStore.Messages.Requests.PackagePublishRequest, ContractPublish.LocationPublishPackageRequest>();
            CreateMap<Pos.InStore.Messages.Requests.PackageValidateRequest, ContractPublish.LocationValidatePackageRequest>();
            CreateMap<ContractPublish.LocationPublishPackageRequest, Pos.InStore.Messages.Requests.PackagePublishRequest>();
            CreateMap<ContractPublish.LocationValidatePackageRequest, Pos.InStore.Messages.Requests.PackageValidateRequest>();

            CreateMap<Core.ChangesetAudit, Contract.ChangesetAudit>();

            // The contract's Changeset member is filled from the core Changes property, whose name
            // differs, using the Core.Changeset to Contract.Changeset map below.
            CreateMap<Core.ChangesetInfo, Contract.ChangesetInfo>()
                .ForMember(dest => dest.Changeset, opts => opts.MapFrom<Core.Changeset>(src => src.Changes));

            // Renames Active and Saved to IsActive and IsSaved; the remaining members match by
            // name.
            CreateMap<Core.ChangesetLocation, Contract.ChangesetLocation>()
                .ForMember(dest => dest.IsActive, opt => opt.MapFrom(src => src.Active))
                .ForMember(dest => dest.IsSaved, opt => opt.MapFrom(src => src.Saved));

            CreateMap<Core.ChangesetLocationAudit, Contract.ChangesetLocationAudit>();

            CreateMap<CorePublish.ChangesetLocationPublishError, Contract.ChangesetLocationPublishError>();
            CreateMap<CorePublish.ChangesetApplyErrorItem, Contract.ChangesetItem>();
            CreateMap<CorePublish.ChangesetApplyErrorItemProperty, Contract.ChangesetItemProperty>();

            // Core apply errors name their code Code, while the publish variant below uses
            // ErrorCode; both feed the same contract type.
            CreateMap<Core.Apply.ChangesetApplyError, Contract.ChangesetApplyError>()
                .ForMember(dest => dest.ErrorCode, opt => opt.MapFrom(src => src.Code))
                .ForMember(dest => dest.Item, opt => opt.MapFrom(src => src.Item))
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.Name));

            CreateMap<CorePublish.ChangesetApplyError, Contract.ChangesetApplyError>()
                .ForMember(dest => dest.ErrorCode, opt => opt.MapFrom(src => src.ErrorCode))
                .ForMember(dest => dest.Item, opt => opt.MapFrom(src => src.Item))
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.Name));

            // Destination members without an accessible setter are left out of this map instead of
            // being treated as unmapped.
            CreateMap<Core.Changeset, Contract.Changeset>()
                .IgnoreAllPropertiesWithAnInaccessibleSetter();

            // Include sends a Core.Item whose runtime type is one of these four subclasses to that
            // subclass's map. Each of those maps calls FromCoreToContract, which switches on the
            // runtime type again.
            CreateMap<Core.Item, Contract.ChangesetItem>()
                .Include<Core.DeleteItem, Contract.ChangesetItem>()
                .Include<Core.EditItem, Contract.ChangesetItem>()
                .Include<Core.NewItem, Contract.ChangesetItem>()
                .Include<Core.TargetItem, Contract.ChangesetItem>();

            CreateMap<Core.DeleteItem, Contract.ChangesetItem>().ConvertUsing((source, _) => FromCoreToContract(source));
            CreateMap<Core.EditItem, Contract.ChangesetItem>().ConvertUsing((source, _) => FromCoreToContract(source));
            CreateMap<Core.NewItem, Contract.ChangesetItem>().ConvertUsing((source, _) => FromCoreToContract(source));
            CreateMap<Core.TargetItem, Contract.ChangesetItem>().ConvertUsing((source, _) => FromCoreToContract(source));

            // Version is copied only when the contract value is nonzero. A 0 therefore leaves the
            // destination's Version unchanged: mapping onto an existing core changeset whose
            // version is 5 keeps 5.
            CreateMap<Contract.Changeset, Core.Changeset>()
                .ForMember(i => i.Version, opt => opt.Condition(source => source.Version != 0));

            // Every contract item goes through FromContractToCore whatever its Type, which returns
            // the matching core subclass.
            CreateMap<Contract.ChangesetItem, Core.Item>().ConvertUsing((source, _) => FromContractToCore(source));
        }

        /// <summary>
        /// Null Items or Properties on the contract item become empty core collections. Each kind
        /// keeps only its own data: Delete gets properties only, Target gets children and Name, and
        /// New also passes NewItemType to its constructor. Children are converted recursively.
        /// </summary>
        private Core.Item FromContractToCore(Contract.ChangesetItem source)
        {
            Core.Items getChildren()
            {
                var items = new Core.Items();
                items.AddRange(source.Items?.Select(FromContractToCore) ?? Enumerable.Empty<Core.Item>());
                return items;
            }

            Core.Properties getProperties()
            {
                IEnumerable<Core.Property> properties = source.Properties
                    ?.Select(i => new Core.Property(i.Name, i.Value)) ?? Enumerable.Empty<Core.Property>();

                return new Core.Properties(properties);
            }

            switch (source.Type)
            {
                case Contract.ChangesetItemType.Delete:
                    return new Core.DeleteItem
                    {
                        Properties = getProperties()
                    };

                case Contract.ChangesetItemType.Edit:
                    return new Core.EditItem
                    {
                        Children = getChildren(),
                        Properties = getProperties()
                    };

                case Contract.ChangesetItemType.New:
                    return new Core.NewItem(source.NewItemType)
                    {
                        Children = getChildren(),
                        Properties = getProperties()
                    };

                case Contract.ChangesetItemType.Target:
                    return new Core.TargetItem
                    {
                        Children = getChildren(),
                        Name = source.Name
                    };

                default:
                    // A Type value not listed above throws, with the item's ToString() as the
                    // message.
                    throw new NotSupportedException(source.ToString());
            }
        }

        /// <summary>
        /// Inverse of FromContractToCore: the runtime subclass picks Type, and null Children or
        /// Properties become empty lists rather than null. Items is not set for delete items and
        /// Properties is not set for target items, so those keep the contract type's defaults.
        /// </summary>
        private Contract.ChangesetItem FromCoreToContract(Core.Item source)
        {
            List<Contract.ChangesetItem> getItems(Core.Items items) => items?.Select(FromCoreToContract).ToList()
                                                                     ?? new List<Contract.ChangesetItem>();

            List<Contract.ChangesetItemProperty> getProperties(Core.PropertiedItem propertiedItem) =>
                propertiedItem.Properties?
                    .Select(i => new Contract.ChangesetItemProperty(i.Name, i.Value))
                    .ToList() ?? new List<Contract.ChangesetItemProperty>();

            switch (source)
            {
                case Core.DeleteItem item:
                    return new Contract.ChangesetItem
                    {
                        Properties = getProperties(item),
                        Type = Contract.ChangesetItemType.Delete
                    };

                case Core.EditItem item:
                    return new Contract.ChangesetItem
                    {
                        Items = getItems(item.Children),
                        Properties = getProperties(item),
                        Type = Contract.ChangesetItemType.Edit
                    };

                case Core.NewItem item:
                    return new Contract.ChangesetItem
                    {
                        Items = getItems(item.Children),
                        NewItemType = item.NewItemType,
                        Properties = getProperties(item),
                        Type = Contract.ChangesetItemType.New
                    };

                case Core.TargetItem item:
                    return new Contract.ChangesetItem
                    {
                        Items = getItems(item.Children),
                        Name = item.Name,
                        Type = Contract.ChangesetItemType.Target
                    };

                default:
                    // Any other Core.Item subclass throws, naming its runtime type.
                    throw new NotSupportedException(source.GetType().Name);
            }
        }
    }
}
