/*
 * Converts a publish response message into the core ChangesetLocationPublishError through one
 * hand-written AutoMapper converter instead of member-by-member mapping. The converter sets the
 * error code from the numeric result code and copies the message and string lists. It also
 * rebuilds each apply error and its nested item tree. Error-code and item-type names arrive as
 * strings. They are resolved through two dictionaries that the static constructor builds once from
 * the enum member names, and every profile instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Messages = Pos.InStore.Messages;
using CoreErrorCode = Pos.Settings.Changes.Apply.ChangesetApplyErrorCode;
using CoreItemType = Pos.Settings.Changes.ItemType;

namespace ChangesetService.Contracts.Mappers
{
    public class ChangesetLocationPublishErrorProfile : Profile
    {
        /// <summary>
        /// Keys are exact, case-sensitive enum member names; a string that matches none makes the
        /// dictionary indexer throw KeyNotFoundException while mapping.
        /// </summary>
        private static IDictionary<string, CoreErrorCode> _changesetApplyErrorCodeLookup;
        private static IDictionary<string, CoreItemType> _itemTypeLookup;

        static ChangesetLocationPublishErrorProfile()
        {
            // Each value from Enum.GetValues is keyed by its ToString() name, so a member's name
            // string resolves back to that member.
            _changesetApplyErrorCodeLookup =
                Enum.GetValues(typeof(CoreErrorCode)).Cast<CoreErrorCode>().ToDictionary(i => i.ToString(), i => i);

            _itemTypeLookup = Enum.GetValues(typeof(CoreItemType)).Cast<CoreItemType>().ToDictionary(i => i.ToString(), i => i);
        }

        public ChangesetLocationPublishErrorProfile()
        {
            // ConvertUsing hands the whole response to GetError, so no convention-based member
            // matching applies to this pair.
            CreateMap<Messages.PublishChangesetResponse, Pos.Settings.Changes.Publish.ChangesetLocationPublishError>()
                .ConvertUsing((source, _) => GetError(source));
        }

        private Pos.Settings.Changes.Publish.ChangesetApplyError GetApplyError(Messages.ChangesetApplyError error)
        {
            return new Pos.Settings.Changes.Publish.ChangesetApplyError
            {
                ErrorCode = _changesetApplyErrorCodeLookup[error.ErrorCode],
                Item = GetItem(error.Item),
                Name = error.Name
            };
        }

        /// <summary>
        /// ApplyErrors, ValidationErrors and ValidationWarnings must be non-null because Count is
        /// read on each. Validation errors and warnings are copied as they are, while apply errors
        /// are translated one by one.
        /// </summary>
        private Pos.Settings.Changes.Publish.ChangesetLocationPublishError GetError(
            Messages.PublishChangesetResponse response)
        {
            var result = new Pos.Settings.Changes.Publish.ChangesetLocationPublishError
            {
                ErrorCode = GetErrorCode(response.ResultCode),
                Message = response.Message
            };

            if (response.ApplyErrors.Count > 0)
            {
                result.ApplyErrors
                    .AddRange(response.ApplyErrors.Select(GetApplyError));
            }

            if (response.ValidationErrors.Count > 0)
            {
                result.ValidationErrors
                    .AddRange(response.ValidationErrors);
            }

            if (response.ValidationWarnings.Count > 0)
            {
                result.ValidationWarnings
                    .AddRange(response.ValidationWarnings);
            }

            return result;
        }

        /// <summary>
        /// Only 101 to 104 have a named meaning; any other value, for example 0 or 105, falls
        /// through to Unknown.
        /// </summary>
        private Pos.Settings.Changes.ChangesetLocationErrorCode GetErrorCode(int resultCode)
        {
            switch (resultCode)
            {
                case 101:
                    return Pos.Settings.Changes.ChangesetLocationErrorCode.ChangesetNotFound;
                case 102:
                    return Pos.Settings.Changes.ChangesetLocationErrorCode.InvalidApplyVersion;
                case 103:
                    return Pos.Settings.Changes.ChangesetLocationErrorCode.InvalidCurrentVersion;
                case 104:
                    return Pos.Settings.Changes.ChangesetLocationErrorCode.MissingPackageContainer;
                default:
                    return Pos.Settings.Changes.ChangesetLocationErrorCode.Unknown;
            }
        }

        /// <summary>
        /// Recursive: each entry in Items goes through GetItem again, so the whole tree is rebuilt.
        /// Type must be an exact item-type name or the lookup throws.
        /// </summary>
        private Pos.Settings.Changes.Publish.ChangesetApplyErrorItem GetItem(Messages.ChangesetApplyErrorItem item)
        {
            var result = new Pos.Settings.Changes.Publish.ChangesetApplyErrorItem
            {
                Name = item.Name,
                NewItemType = item.NewItemType,
                Type = _itemTypeLookup[item.Type]
            };

            if (item.Properties.Count > 0)
            {
                result.Properties.AddRange(
                    item.Properties.Select(
                        i => new Pos.Settings.Changes.Publish.ChangesetApplyErrorItemProperty(i.Name, i.Value)));
            }

            if (item.Items.Count > 0)
            {
                result.Items.AddRange(item.Items.Select(GetItem));
            }

            return result;
        }
    }
}
