/*
 * Adds a warning, not an error, when the void reason list has no entries left after deleted ones
 * are removed.
 */
using System.Linq;
using JetBrains.Annotations;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    [UsedImplicitly]
    internal class VoidReasonValidator : NodeSettingsValidator
    {
        private System.Collections.Generic.List<VoidReason> VoidReasons
        {
            get { return Target as System.Collections.Generic.List<VoidReason>; }
        }

        public VoidReasonValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        protected override void ValidateCore()
        {
            // A list holding only deleted reasons gets the same warning as an empty one.
            if (VoidReasons.WhereNotDeleted().Count() == 0)
            {
                AddSimpleValidationMessage("No void reasons defined.", ValidationMessageSeverity.Warning);
            }
        }
    }
}
