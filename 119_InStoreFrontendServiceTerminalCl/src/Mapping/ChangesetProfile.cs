/*
 * Registers AutoMapper maps between the changeset service's contract types and the Settings
 * contract types of the in-store frontend service. Changesets, their collections, items,
 * properties, packages and target collections are mapped in both directions. Statuses, error
 * codes, contexts and location responses are mapped only from the service side to Settings.
 * Collections keyed by changeset number are rebuilt entry by entry, and each value goes back
 * through context.Mapper so that the Changeset maps declared here are reused. Two further maps
 * turn Settings responses into Pos reply messages.
 */
using AutoMapper;
using Syrator.Collections.Generic;
using ChangesetService.Contracts;
using ChangesetService.Contracts.ChangesetPackage;
using System;
using System.Linq;

namespace InStoreFrontendService.TerminalClient.Mapping
{
    /// <summary>
    /// Provides AutoMapper mapping rules for terminal-specific granular changeset operations.
    /// </summary>
    public class ChangesetProfile : Profile
    {
        public ChangesetProfile()
        {
            // Each member is matched by name in an explicit switch. For example, ThisLocationOnly
            // becomes the Settings ThisLocationOnly. A value outside the four listed cases, such
            // as an integer cast to the enum, throws NotSupportedException when the map runs
            // instead of passing through.
            CreateMap<PackageQueryScope, Syrator.InStoreFrontendService.Contracts.Settings.PackageQueryScope>()
                .ConstructUsing((src, context) =>
                {
                    switch (src)
                    {
                        case PackageQueryScope.All: return Syrator.InStoreFrontendService.Contracts.Settings.PackageQueryScope.All;
                        case PackageQueryScope.ThisLocationOnly: return Syrator.InStoreFrontendService.Contracts.Settings.PackageQueryScope.ThisLocationOnly;
                        case PackageQueryScope.ThisLocationAndParentLocations: return Syrator.InStoreFrontendService.Contracts.Settings.PackageQueryScope.ThisLocationAndParentLocations;
                        case PackageQueryScope.ThisLocationAndSpecifiedAncestor: return Syrator.InStoreFrontendService.Contracts.Settings.PackageQueryScope.ThisLocationAndSpecifiedAncestor;
                        default: throw new NotSupportedException($"{src} member of {typeof(PackageQueryScope)} can't be mapped to {typeof(Syrator.InStoreFrontendService.Contracts.Settings.PackageQueryScope)}");
                    }
                });

            // Built the same way as the scope map. Only Local, ParentLocations and
            // AncestorLocation are accepted, and any other value throws NotSupportedException.
            CreateMap<PackageSources, Syrator.InStoreFrontendService.Contracts.Settings.PackageSources>()
                .ConstructUsing((src, context) =>
                {
                    switch (src)
                    {
                        case PackageSources.Local: return Syrator.InStoreFrontendService.Contracts.Settings.PackageSources.Local;
                        case PackageSources.ParentLocations: return Syrator.InStoreFrontendService.Contracts.Settings.PackageSources.ParentLocations;
                        case PackageSources.AncestorLocation: return Syrator.InStoreFrontendService.Contracts.Settings.PackageSources.AncestorLocation;
                        default: throw new NotSupportedException($"{src} member of {typeof(PackageSources)} can't be mapped to {typeof(Syrator.InStoreFrontendService.Contracts.Settings.PackageSources)}");
                    }
                });

            // Left to AutoMapper's built-in enum conversion, so there is no switch here to reject
            // unmatched members.
            CreateMap<RequestTypes, Syrator.InStoreFrontendService.Contracts.Settings.RequestTypes>();

            // These status and error-code enums are mapped only from the service to Settings.
            // Nothing here maps them back.
            CreateMap<ChangesetService.Contracts.ChangesetPackage.PackageLocationStatus, Syrator.InStoreFrontendService.Contracts.Settings.PackageLocationStatus>();
            CreateMap<ChangesetPublishStatus, Syrator.InStoreFrontendService.Contracts.Settings.ChangesetPublishStatus>();
            CreateMap<ChangesetLocationPublishErrorCode, Syrator.InStoreFrontendService.Contracts.Settings.ChangesetLocationPublishErrorCode>();
            CreateMap<ChangesetApplyErrorCode, Syrator.InStoreFrontendService.Contracts.Settings.ChangesetApplyErrorCode>();

            // Members are copied by matching names. The reverse map below differs because it
            // leaves Id out.
            CreateMap<Changeset, Syrator.InStoreFrontendService.Contracts.Settings.Changeset>();
            // The service's changeset number is its key in the package (ChangesetCollection sets it
            // as ChangesetId); the contract's Id is the changeset's Guid, which the service does not send.
            CreateMap<Syrator.InStoreFrontendService.Contracts.Settings.Changeset, Changeset>().ForMember(x => x.Id, o => o.Ignore());

            // Builds an empty Settings collection and adds each source key unchanged, with its
            // changeset converted through the forward Changeset map. An empty source gives an
            // empty collection.
            CreateMap<ChangesetCollection, Syrator.InStoreFrontendService.Contracts.Settings.ChangesetCollection>().ConstructUsing((src, context) =>
            {
                var result = new Syrator.InStoreFrontendService.Contracts.Settings.ChangesetCollection();
                foreach(var changeset in src)
                {
                    result.Add(changeset.Key, (Syrator.InStoreFrontendService.Contracts.Settings.Changeset)context.Mapper.Map<Syrator.InStoreFrontendService.Contracts.Settings.Changeset>(changeset.Value));
                }
                return result;
            });

            // Reverse of the map above, with the same key-by-key copy: the whole conversion, as a
            // sorted list's Keys and Values can't be mapped into after it is built.
            CreateMap<Syrator.InStoreFrontendService.Contracts.Settings.ChangesetCollection, ChangesetCollection>().ConvertUsing((src, dest, context) =>
            {
                var result = new ChangesetCollection();
                foreach (var changeset in src)
                {
                    // Each value goes through the Changeset map that ignores Id, so a changeset's
                    // Id is not copied across and keeps whatever a new Changeset holds.
                    result.Add(changeset.Key, (Changeset)context.Mapper.Map<Changeset>(changeset.Value));
                }
                return result;
            });

            CreateMap<ChangesetItem, Syrator.InStoreFrontendService.Contracts.Settings.ChangesetItem>();
            CreateMap<Syrator.InStoreFrontendService.Contracts.Settings.ChangesetItem, ChangesetItem>();

            CreateMap<ChangesetItemProperty, Syrator.InStoreFrontendService.Contracts.Settings.ChangesetItemProperty>();
            CreateMap<Syrator.InStoreFrontendService.Contracts.Settings.ChangesetItemProperty, ChangesetItemProperty>();

            // The package is created with its parameterless constructor. ChangesetCount and
            // TargetPublishDateTimeUtc are ignored, so they keep the new package's own values and
            // are not taken from the Settings package. The reverse map at the next registration
            // copies every name-matched member.
            CreateMap<Syrator.InStoreFrontendService.Contracts.Settings.ChangesetPackage, ChangesetPackage>()
                .ConstructUsing(src => new ChangesetPackage())
                .ForMember(x => x.ChangesetCount, opt => opt.Ignore())
                .ForMember(x => x.TargetPublishDateTimeUtc, opt => opt.Ignore())
                ;
            CreateMap<ChangesetPackage, Syrator.InStoreFrontendService.Contracts.Settings.ChangesetPackage>();

            // An empty source uses the parameterless constructor. Otherwise the targets are copied
            // into a list and passed to the constructor; for example, two targets give a
            // TargetsCollection built from a two-element list.
            CreateMap<Syrator.InStoreFrontendService.Contracts.Settings.TargetsCollection, TargetsCollection>()
                .ConstructUsing(src => !src.Any() ? new TargetsCollection() : new TargetsCollection(src.ToList()));

            // Fills a fresh Settings collection with AddRange, keeping the source order.
            CreateMap<TargetsCollection, Syrator.InStoreFrontendService.Contracts.Settings.TargetsCollection>().ConstructUsing((src, context) =>
            {
                var result = new Syrator.InStoreFrontendService.Contracts.Settings.TargetsCollection();
                result.AddRange(src);
                return result;
            });

            //Items

            CreateMap<Syrator.InStoreFrontendService.Contracts.Settings.ChangesetItem, ChangesetItem>();
            CreateMap<ChangesetItem, Syrator.InStoreFrontendService.Contracts.Settings.ChangesetItem>();

            CreateMap<Syrator.InStoreFrontendService.Contracts.Settings.ChangesetItemProperty, ChangesetItemProperty>();
            CreateMap<ChangesetItemProperty, Syrator.InStoreFrontendService.Contracts.Settings.ChangesetItemProperty>();

            // Apply errors, package status details and the common context are mapped one way, from
            // the service to Settings.
            CreateMap<ChangesetApplyError, Syrator.InStoreFrontendService.Contracts.Settings.ChangesetApplyError>();

            CreateMap<PackageStatusDetails, Syrator.InStoreFrontendService.Contracts.Settings.PackageStatusDetails>();

            CreateMap<ChangesetService.Contracts.ChangesetPackage.CommonContext, Syrator.InStoreFrontendService.Contracts.Settings.CommonContext>();

            // Settings responses become Pos InStoreClientService reply messages, with members
            // copied by matching names.
            CreateMap<Syrator.InStoreFrontendService.Contracts.Settings.GetPendingPublishPackagesResponse, Pos.InStoreClientService.Message.GetPendingPublishPackagesReply>();
            CreateMap<Syrator.InStoreFrontendService.Contracts.Settings.GetValidateNodeSettingsContextResponse, Pos.InStoreClientService.Message.GetValidateNodeSettingsContextReply>();

            // Location publish and validate responses are mapped only from the service to
            // Settings.
            CreateMap<LocationPublishPackageResponse, Syrator.InStoreFrontendService.Contracts.Settings.LocationPublishPackageResponse>();
            CreateMap<LocationValidatePackageResponse, Syrator.InStoreFrontendService.Contracts.Settings.LocationValidatePackageResponse>();
        }
    }
}
