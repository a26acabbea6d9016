/*
 * Fills in the biweekly pay period basis date while it is still DateTime.MinValue, using the start
 * of the current year computed from the accounting first day of week. Execute reports true only
 * when it makes that assignment.
 */
using System;

namespace Pos.Settings.Conversion
{
    using Options = Pos.Options;

    internal class From3To4Converter : ISettingsConverter
    {
        public bool Execute(ILocationSettings settings, string xml)
        {
            // Convert from version 3 to 4
            return UpdateLaborOptions(settings);
        }

        private bool UpdateLaborOptions(ILocationSettings settings)
        {
            Options options = settings.Options;
            LaborOptions labor = options.Labor;
            AccountingOptions accounting = options.Accounting;

            if (labor.PayPeriodType == Pos.Labor.PayPeriodType.BiWeekly && labor.BiWeeklyFirstWeekBasisDate == DateTime.MinValue)
            {
                // The date depends on the clock, so the same settings converted in different years
                // get different dates.
                labor.BiWeeklyFirstWeekBasisDate = Syrator.DateTimeHelper.GetYearStartDate(DateTime.Now.Year, accounting.FirstDayOfWeek);
                return true;
            }
            return false;
        }
    }
}
