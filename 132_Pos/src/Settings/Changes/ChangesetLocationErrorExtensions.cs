/*
 * Converts apply-stage error objects into their publish-namespace counterparts.
 * ToChangesetLocationPublishError copies a location error's code and each non-empty list, mapping
 * every apply error through ToChangesetApplyError. That method copies the code and name and, when
 * an item is present, a recursive copy of the failing item tree.
 */
using System;
using System.Linq;
using Syrator.Foundation.Extensions;
using Pos.Settings.Changes.Publish;

namespace Pos.Settings.Changes
{
    public static class ChangesetLocationErrorExtensions
    {
        /// <summary>
        /// The parameter is the Apply type, while the returned ChangesetApplyError resolves to the
        /// Publish namespace imported above.
        /// </summary>
        public static ChangesetApplyError ToChangesetApplyError(
            this Pos.Settings.Changes.Apply.ChangesetApplyError originalError)
        {
            var changesetApplyError = new ChangesetApplyError
            {
                ErrorCode = originalError.Code,
                Name = originalError.Name
            };

            if (originalError.Item != null)
            {
                changesetApplyError.Item = CreateChangesetApplyErrorItem(originalError.Item);
            }

            return changesetApplyError;
        }

        /// <summary>
        /// Builds the item copy by type tests. A PropertiedItem contributes its name/value
        /// properties, and only inside that branch are ParentItem children recursed and NewItem's
        /// NewItemType copied. A TargetItem adds its name and recursively copied children.
        /// </summary>
        private static ChangesetApplyErrorItem CreateChangesetApplyErrorItem(Item originalItem)
        {
            var item = new ChangesetApplyErrorItem
            {
                Type = originalItem.Type
            };

            if (originalItem as PropertiedItem != null)
            {
                item.Properties.AddRange(
                    ((PropertiedItem)originalItem).Properties.Select(
                        i => new ChangesetApplyErrorItemProperty(i.Name, i.Value)));
                if (originalItem as ParentItem != null)
                {
                    item.Items.AddRange(
                        ((ParentItem)originalItem).Children
                            .Select(CreateChangesetApplyErrorItem));
                }
                if (originalItem as NewItem != null)
                {
                    item.NewItemType = ((NewItem)originalItem).NewItemType;
                }
            }

            if (originalItem as TargetItem != null)
            {
                var targetItem = (TargetItem)originalItem;
                item.Name = targetItem.Name;
                // Children of a target are converted with this same method, so the depth of the
                // copy follows the source tree.
                item.Items.AddRange(targetItem.Children.Select(CreateChangesetApplyErrorItem));
            }

            return item;
        }

        public static ChangesetLocationPublishError ToChangesetLocationPublishError(
            this ChangesetLocationError error)
        {
            var locationPublishError = new ChangesetLocationPublishError
            {
                ErrorCode = error.Code
            };

            // Null and empty collections are both skipped, because a null Count does not compare
            // as greater than zero.
            if (error.ApplyErrors?.Count > 0)
            {
                locationPublishError.ApplyErrors.AddRange(error.ApplyErrors.Select(ToChangesetApplyError));
            }

            if (error.ValidateErrors?.Count > 0)
            {
                locationPublishError.ValidationErrors.AddRange(error.ValidateErrors);
            }

            if (error.ValidateWarnings?.Count > 0)
            {
                locationPublishError.ValidationWarnings.AddRange(error.ValidateWarnings);
            }

            return locationPublishError;
        }
    }
}
