/*
 * Adds one warning for each calendar day that has more than one non-deleted exception date in the
 * target list. The warning is attached to the list itself rather than to a single entry.
 */
using Pos.Settings.Typing;
using Pos.Settings.Validation.Messages;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Settings.Validation.Validators
{
    internal class ExceptionDateValidator : NodeSettingsValidator
    {
        #region Constructors, Properties, Indexers, Public Methods and Operators

        public ExceptionDateValidator(ValidationContext validationContext) : base(validationContext) { }

        #endregion Constructors, Properties, Indexers, Public Methods and Operators

        #region Private Members

        private List<ExceptionDate> ExceptionDates { get { return Target as List<ExceptionDate>; } }

        protected override void ValidateCore()
        {
            // Grouping on Date drops the time of day, so entries at 10:00 and 18:00 on the same
            // day clash. Three entries on one day still give a single warning. ToArray finishes
            // the grouping before any message is added.
            IEnumerable<DateTime> duplicateDates = ExceptionDates.WhereNotDeleted()
                .GroupBy(i => i.Date.Date).Where(i => i.Count() > 1).Select(i => i.Key).ToArray();

            foreach (DateTime duplicateDate in duplicateDates)
            {
                AddMessage(new SimpleValidationMessage(ExceptionDates, 0, string.Format("Duplicate exception dates defined for {0}.", duplicateDate.ToShortDateString()), ValidationMessageSeverity.Warning, null));
            }
        }

        #endregion Private Members
    }
}
