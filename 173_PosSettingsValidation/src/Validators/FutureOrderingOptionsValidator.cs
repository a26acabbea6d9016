/*
 * Validates future ordering settings in two parts. A nonzero lane id must name an existing revenue
 * center. When the feature is enabled, the node-wide options must also supply a refund policy page
 * if an online ordering menu is set, and at least one destination that is not deleted.
 */
using System.Linq;
using Pos.Settings.Typing;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    /// <summary>
    /// FutureOrderingOptions validator class.
    /// </summary>
    internal class FutureOrderingOptionsValidator : NodeSettingsValidator
    {
        private FutureOrderingOptions FutureOrderingOptions
        {
            get
            {
                return Target as FutureOrderingOptions;
            }
        }

        public FutureOrderingOptionsValidator(ValidationContext validationContext) : base(validationContext)
        { }

        /// <inheritdoc/>
        protected override void ValidateCore()
        {
            // Null and 0 both become 0 and skip the lookup, so an unset lane is not an error.
            int laneId = FutureOrderingOptions.LaneId.GetValueOrDefault();

            if (laneId != 0 &&
                !ValidationContext.ValidateInt32Id(DataType.RevenueCenter,
                                                   laneId))

            {
                AddIdNotFoundError(FutureOrderingOptions.LaneId,
                                    "LaneId",
                                    DataType.RevenueCenter);
            }

            if (FutureOrderingOptions.IsEnabled)
            {
                // These checks read the whole node's options from the context rather than Target,
                // and assume its OnlineOrdering, CustomerPortal and FutureOrdering sections are
                // not null.
                var onlineOrdering = ValidationContext.NodeSettings.Options;
                if (onlineOrdering.OnlineOrdering.MenuId.HasValue && !onlineOrdering.CustomerPortal.RefundPolicyWebContentId.HasValue)
                {
                   // The message is attached to the OnlineOrdering section rather than to the
                   // future ordering target.
                   AddMessage(new SimpleValidationMessage(onlineOrdering.OnlineOrdering, 0, ValidationMessages.RefundPolicyRequired, ValidationMessageSeverity.Error));
                }

                if (onlineOrdering.FutureOrdering.Destinations.WhereNotDeleted().Count() == 0)
                {
                    AddSimpleValidationMessage(ValidationMessages.DestinationRequiredForFutureOrdering, ValidationMessageSeverity.Error);
                }
            }
        }
    }
}
