/*
 * Checks graphical customer display settings when the graphical display is enabled, walking the
 * active and the idle image sets item by item. Each non-deleted item must name a day part the
 * context knows and hold at least one non-deleted image whose image id the context accepts.
 * Duplicate Id and DayPartId values among items, and duplicate Id and ImageId values among an
 * item's images, are fed into DuplicateItemTracker instances during the walk. Their errors are
 * added once the walk ends.
 */
namespace Pos.Settings.Validation.Validators
{
    using System.Linq;

    using Pos.Settings;
    using Pos.Settings.Validation.Messages;
    using Pos.Settings.Typing;

    /// <summary>
    /// This type encapsulates Customer Display Options validation rules.
    /// </summary>
    internal class CustomerDisplayOptionsValidator : NodeSettingsValidator
    {
        /// <summary>
        /// Initialize a new instance of the <see cref="CustomerDisplayOptionsValidator"/> type.
        /// </summary>
        public CustomerDisplayOptionsValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        /// <inheritdoc />
        protected override void ValidateCore()
        {
            var customerDisplayOptions = Target as CustomerDisplayOptions;

            // Both image sets are skipped when the graphical display is disabled, so a disabled
            // display with empty sets raises no message.
            if (customerDisplayOptions.Graphical.IsEnabled)
            {
                ValidateImageSet(customerDisplayOptions.Graphical.ActiveImages);
                ValidateImageSet(customerDisplayOptions.Graphical.IdleImages);
            }
        }

        /// <summary>
        /// Validate graphical display image item - there should be one or more images in it.
        /// </summary>
        private void ValidateImages(GraphicalDisplayImageItem item)
        {
            var images = item.Images;
            var imageList = images.WhereNotDeleted().ToList();
            // Deleted images do not count. An item whose images are all deleted gets the same
            // message as one with none, and the message is attached to the item rather than the
            // options object.
            if (imageList.Count == 0)
            {
                var validationMessage = new SimpleValidationMessage(item, message: ValidationMessages.OneOrMoreImagesRequired);
                AddMessage(validationMessage);
            }
            else
            {
                // The trackers are built over the whole images collection, deleted entries
                // included, while only non-deleted images are passed to Evaluate below.
                var idTracker = new DuplicateItemTracker<int, GraphicalDisplayImage>(images, "Id");
                var imageIdTracker = new DuplicateItemTracker<int, GraphicalDisplayImage>(images, "ImageId");

                foreach (var image in imageList)
                {
                    idTracker.Evaluate(image.Id, image);

                    // Validate Image Id:
                    if (ValidationContext.ValidateInt32Id(DataType.Image, image.ImageId))
                    {
                        // Only image ids the context accepts are tracked for duplicates, so an
                        // unknown id yields the not-found error alone and not a duplicate error as
                        // well.
                        imageIdTracker.Evaluate(image.ImageId, image);
                    }
                    else
                    {
                        AddIdNotFoundError(image, image.ImageId, nameof(image.ImageId), DataType.Image);
                    }
                }

                // Errors are generated only after every image has been evaluated, so each
                // duplicate group is complete when reported.
                foreach (var error in idTracker.GenerateErrors(images))
                {
                    AddMessage(error);
                }

                foreach (var error in imageIdTracker.GenerateErrors(images))
                {
                    AddMessage(error);
                }
            }
        }

        private void ValidateImageSet(GraphicalDisplayImageSet imageSet)
        {
            // A set with no items raises no message; only the items themselves are required to
            // hold images.
            if (imageSet.Items.Count > 0)
            {
                var idTracker = new DuplicateItemTracker<int, GraphicalDisplayImageItem>(imageSet.Items, "Id");
                var dayPartIdTracker = new DuplicateItemTracker<int, GraphicalDisplayImageItem>(imageSet.Items, "DayPartId");

                foreach (GraphicalDisplayImageItem item in imageSet.Items.WhereNotDeleted())
                {
                    idTracker.Evaluate(item.Id, item);

                    // Validate DayPart Id:
                    DayPart dayPart = ValidationContext.GetKeyedSettingsObject<DayPart>(i => i.DayParts, item.DayPartId);
                    // A missing day part is reported and left out of duplicate tracking, in the
                    // same way as unknown image ids.
                    if (dayPart == null)
                    {
                        AddIdNotFoundError(item, item.DayPartId, nameof(item.DayPartId), DataType.DayPart);
                    }
                    else
                    {
                        dayPartIdTracker.Evaluate(item.DayPartId, item);
                    }

                    // Images are checked for every non-deleted item, even one whose day part was
                    // not found.
                    ValidateImages(item);
                }

                foreach (var error in idTracker.GenerateErrors(imageSet.Items))
                {
                    AddMessage(error);
                }

                foreach (var error in dayPartIdTracker.GenerateErrors(imageSet.Items))
                {
                    AddMessage(error);
                }
            }
        }
    }
}
