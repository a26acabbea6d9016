/*
 * Converts between the changeset service contract types and the settings-side changeset types, and
 * wraps the conversion from location settings to node settings. Every mapping goes through one
 * AutoMapper instance built from two profiles. The package validator uses these methods in two
 * directions. It turns a packaged changeset into a settings changeset. It turns settings errors
 * back into contract error codes, apply errors and per-changeset statuses.
 */
using AutoMapper;
using ChangesetService.Contracts;
using ChangesetService.Contracts.ChangesetPackage;
using ChangesetService.Contracts.Mappers;
using ChangesetPublishStatus = ChangesetService.Contracts.ChangesetPublishStatus;
using System.Collections.Generic;
using System.Linq;
using Pos.Settings.Changes;
using Pos.Settings.Translation.Settings;

namespace Pos.Settings.ChangesetPackages
{
    public class ChangesetPackageHandlerHelper
    {
        /// <summary>
        /// Built in the static constructor, so the profile configuration runs once per process and
        /// every call shares it.
        /// </summary>
        private static readonly IMapper Mapper;

        static ChangesetPackageHandlerHelper()
        {
            Mapper = new MapperConfiguration(cfg =>
            {
                cfg.AddProfile<ChangesetProfile>();
                cfg.AddProfile<ChangesetLocationPublishErrorProfile>();
            }).CreateMapper();
        }


        /// <summary>
        /// Lazily yields ApplyingFailed for each changeset whose items contain one equal to a
        /// failed item. A changeset hit by two errors is yielded twice, so callers must dedupe by
        /// key.
        /// </summary>
        public static IEnumerable<KeyValuePair<int, ChangesetPublishStatus>> MapChangesetApplyErrors(ChangesetLocationError locationApplyError,
            ChangesetPackage package)
        {
            foreach (var applyError in locationApplyError.ApplyErrors)
            {
                // The settings item is mapped to contract form so that ChangesetItem.Equals can
                // compare it with the package's items.
                var contractErrorItem = Mapper.Map<Pos.Settings.Changes.Item, ChangesetItem>(applyError.Item);
                foreach (var changeset in package.Changesets)
                {
                    if (!changeset.Value.Items.Any(x => x.Equals(contractErrorItem)))
                    {
                        continue;
                    }

                    yield return new KeyValuePair<int, ChangesetPublishStatus>(
                        changeset.Key,
                        ChangesetPublishStatus.ApplyingFailed);
                }
            }
        }

        public static NodeSettings ConvertLocationToNodeSettings(ILocationSettings settings)
        {
            return new LocationToNodeSettingsConverter(settings.LocationId, settings).Execute();
        }

        public static Pos.Settings.Changes.Changeset MapCS2SettingsChangeset(ChangesetService.Contracts.Changeset packagedChangeset)
        {
            return Mapper.Map<ChangesetService.Contracts.Changeset, Pos.Settings.Changes.Changeset>(packagedChangeset);
        }

        public static ChangesetLocationPublishErrorCode MapSettings2CSErrorCode(ChangesetLocationErrorCode errorCode)
        {
            return Mapper.Map<ChangesetLocationErrorCode, ChangesetLocationPublishErrorCode>(errorCode);
        }

        public static ChangesetService.Contracts.ChangesetApplyError MapSettings2CSApplyErrors(Pos.Settings.Changes.Apply.ChangesetApplyError applyError)
        {
            return Mapper.Map<Pos.Settings.Changes.Apply.ChangesetApplyError, ChangesetService.Contracts.ChangesetApplyError>(applyError);
        }
    }
}
