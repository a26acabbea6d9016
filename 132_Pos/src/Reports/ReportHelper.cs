/*
 * Shared helpers for building reports. One splits a date range and a set of locations into batches
 * of location/day pairs, then collapses each batch back into one range per location so a large
 * request can run in pieces. Another lays out summary rows in a fixed order, with blank rows as
 * separators; the reporting options decide where voids, taxes, discounts and promotions sit in
 * that order. The rest pick a paper size, either from a culture's Windows locale setting or from a
 * country code.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using Syrator.Foundation;
using Syrator.Win32;
using Pos.Globalization;
using Pos.Resources;

namespace Pos.Reports
{
    public static class ReportHelper
    {
        private const int LocalePaperSize = 0x100A; // Source: http://msdn.microsoft.com/en-us/library/windows/desktop/dd318137(v=vs.85).aspx
        /// <summary>
        /// Default batch size for DetermineLocationAndDateRangeCombinations when no maxOverride is
        /// passed.
        /// </summary>
        private const int MaxReportCombinations = 30;

        /// <summary>
        ///     Computes a flattened list of locations and date ranges.  The number of locations per date range will never exceed MaxLocationsPerDateRange.
        /// </summary>
        /// <param name="dateRange">The date range to process</param>
        /// <param name="locationIds">The list of locations to process</param>
        /// <param name="maxOverride">Value used to override the maximum number of combinations the algorithm produces</param>
        /// <returns></returns>
        public static List<List<LocationWithDateRange>> DetermineLocationAndDateRangeCombinations(DateRange dateRange, IEnumerable<Guid> locationIds, int? maxOverride = null)
        {
            // A null override falls back to 30, so the later GetValueOrDefault always sees a
            // value.
            maxOverride = maxOverride ?? MaxReportCombinations;
            // An empty sequence is also reported with ArgumentNullException, not only a null one.
            if (locationIds == null || !locationIds.Any())
            {
                throw new ArgumentNullException(nameof(locationIds));
            }

            var dayCount = dateRange.GetDayCount();
            if (dayCount <= 0)
            {
                throw new ArgumentException(@"Date Range is invalid", nameof(dateRange));
            }

            // The SelectMany lambda captures this variable. Reassigning it to a list before the
            // query runs makes each date reuse the materialised ids instead of enumerating the
            // caller's sequence again.
            locationIds = locationIds.ToList();

            // Builds one (location, day) pair per date and location, sorted by location and then
            // date, so each location's days sit next to each other before batching. Duplicate ids
            // yield duplicate pairs, which the grouping below folds together.
            var items = dateRange
                .GetDates()
                .SelectMany(i => locationIds, (i, j) => new Tuple<Guid, DateTime>(j, i))
                .OrderBy(i => i.Item1)
                .ThenBy(i => i.Item2);

            var sets = items.InSetsOf(maxOverride.GetValueOrDefault());

            // One inner list per batch; the grouping gives each inner list at most one entry per
            // location.
            var result = new List<List<LocationWithDateRange>>();

            foreach (var recordsPerDateRange in sets)
            {
                var list = new List<LocationWithDateRange>();

                // Groups a batch by location, and the Min and Max of each group's dates become
                // that location's range. Example: a batch holding location A's days 1 to 20 and
                // B's days 1 to 10 yields two entries, A over 1 to 20 and B over 1 to 10.
                var query = from i in recordsPerDateRange
                            group i.Item2 by i.Item1 into g
                            select g;

                foreach (var grouping in query)
                {
                    list.Add(new LocationWithDateRange(new DateRange(grouping.Min(), grouping.Max()), grouping.Key));
                }

                result.Add(list);
            }

            return result;
        }

        /// <summary>
        /// Lists summary rows in display order, reading each one from summaries by key; any key
        /// that is read and missing throws KeyNotFoundException. Each Include flag decides whether
        /// its row goes above or below the subtotal it affects, and exactly one of the two checks
        /// adds it. Parameterless items are blank spacer rows.
        /// </summary>
        public static IEnumerable<OrderedSummaryItem> GetOrderedSummary(Dictionary<SummaryType, SummaryRecord> summaries, ReportingOptions reportOptions)
        {
            var orderedSummaries = new List<OrderedSummaryItem>();

            var summary = summaries[SummaryType.TotalSales];
            orderedSummaries.Add(new OrderedSummaryItem(ReportContent.TotalSales, summary.DayParts, summary.Total));

            summary = summaries[SummaryType.GiftCards];
            orderedSummaries.Add(new OrderedSummaryItem(ReportContent.GiftCardIssueReload, summary.DayParts, summary.Total));

            summary = summaries[SummaryType.GiftCardPromotions];
            orderedSummaries.Add(new OrderedSummaryItem(ReportContent.GiftCardPromotions, summary.DayParts, summary.Total));

            summary = summaries[SummaryType.Refunds];
            orderedSummaries.Add(new OrderedSummaryItem(ReportContent.Refunds, summary.DayParts, summary.Total));

            // With IncludeVoidsInGrossSales false, voids are listed before the gross line; when it
            // is true, the matching check after that line adds them there instead.
            if (!reportOptions.IncludeVoidsInGrossSales)
            {
                summary = summaries[SummaryType.Voids];
                orderedSummaries.Add(new OrderedSummaryItem(ReportContent.Voids, summary.DayParts, summary.Total));
            }
            if (!reportOptions.IncludeTaxInGrossSales)
            {
                summary = summaries[SummaryType.Taxes];
                orderedSummaries.Add(new OrderedSummaryItem(ReportContent.Taxes, summary.DayParts, summary.Total));
            }

            orderedSummaries.Add(new OrderedSummaryItem());
            summary = summaries[SummaryType.Gross];
            orderedSummaries.Add(new OrderedSummaryItem(ReportContent.GrossSales, summary.DayParts, summary.Total));

            if (reportOptions.IncludeVoidsInGrossSales)
            {
                summary = summaries[SummaryType.Voids];
                orderedSummaries.Add(new OrderedSummaryItem(ReportContent.Voids, summary.DayParts, summary.Total));
            }
            if (reportOptions.IncludeTaxInGrossSales)
            {
                summary = summaries[SummaryType.Taxes];
                orderedSummaries.Add(new OrderedSummaryItem(ReportContent.Taxes, summary.DayParts, summary.Total));
            }

            // Discounts and promotions follow the same above-or-below pattern around the net sales
            // line.
            if (!reportOptions.IncludeDiscountsInNetSales)
            {
                summary = summaries[SummaryType.Discounts];
                orderedSummaries.Add(new OrderedSummaryItem(ReportContent.Discounts, summary.DayParts, summary.Total));
            }
            if (!reportOptions.IncludePromotionsInNetSales)
            {
                summary = summaries[SummaryType.Promotions];
                orderedSummaries.Add(new OrderedSummaryItem(ReportContent.Promotions, summary.DayParts, summary.Total));
            }
            summary = summaries[SummaryType.ServiceCharges];
            orderedSummaries.Add(new OrderedSummaryItem(ReportContent.ServiceCharges, summary.DayParts, summary.Total));

            orderedSummaries.Add(new OrderedSummaryItem());
            summary = summaries[SummaryType.NetSales];
            orderedSummaries.Add(new OrderedSummaryItem(ReportContent.NetSales, summary.DayParts, summary.Total));

            if (reportOptions.IncludeDiscountsInNetSales)
            {
                summary = summaries[SummaryType.Discounts];
                orderedSummaries.Add(new OrderedSummaryItem(ReportContent.Discounts, summary.DayParts, summary.Total));
            }
            if (reportOptions.IncludePromotionsInNetSales)
            {
                summary = summaries[SummaryType.Promotions];
                orderedSummaries.Add(new OrderedSummaryItem(ReportContent.Promotions, summary.DayParts, summary.Total));
            }

            // Service charges, taxes and gift cards were already listed above; here they are added
            // again under their Plus labels after net sales.
            summary = summaries[SummaryType.ServiceCharges];
            orderedSummaries.Add(new OrderedSummaryItem(ReportContent.ServiceChargesPlus, summary.DayParts, summary.Total));

            summary = summaries[SummaryType.Taxes];
            orderedSummaries.Add(new OrderedSummaryItem(ReportContent.TaxesPlus, summary.DayParts, summary.Total));

            summary = summaries[SummaryType.GiftCards];
            orderedSummaries.Add(new OrderedSummaryItem(ReportContent.GiftCardIssueReloadPlus, summary.DayParts,
                summary.Total));

            orderedSummaries.Add(new OrderedSummaryItem());
            summary = summaries[SummaryType.AdjustedGross];
            orderedSummaries.Add(new OrderedSummaryItem(ReportContent.AdjustedGross, summary.DayParts, summary.Total));

            summary = summaries[SummaryType.Gratuities];
            orderedSummaries.Add(new OrderedSummaryItem(ReportContent.Gratuities, summary.DayParts, summary.Total));

            summary = summaries[SummaryType.CashDepositsTaken];
            orderedSummaries.Add(new OrderedSummaryItem(ReportContent.CashDeposits, summary.DayParts, summary.Total));

            summary = summaries[SummaryType.DepositsRedeemed];
            orderedSummaries.Add(new OrderedSummaryItem(ReportContent.DepositsRedeemed, summary.DayParts, summary.Total));

            summary = summaries[SummaryType.Payments];
            orderedSummaries.Add(new OrderedSummaryItem(ReportContent.NonCashPayments, summary.DayParts, summary.Total));

            summary = summaries[SummaryType.NonRevenueItems];
            // The label gets a " + " prefix in code instead of coming whole from ReportContent.
            orderedSummaries.Add(new OrderedSummaryItem(" + " + ReportContent.NonRevenueItems, summary.DayParts, summary.Total));

            summary = summaries[SummaryType.CashTips];
            orderedSummaries.Add(new OrderedSummaryItem(ReportContent.CashTips, summary.DayParts, summary.Total));

            summary = summaries[SummaryType.CashBack];
            orderedSummaries.Add(new OrderedSummaryItem(ReportContent.CashBack, summary.DayParts, summary.Total));

            // Only add in rounding result if it is non-zero
            if (summaries[SummaryType.Rounding].Total != 0.0m)
            {
                summary = summaries[SummaryType.Rounding];
                // The label is indented and wrapped with PlusFormat.
                orderedSummaries.Add(new OrderedSummaryItem(ReportContent.SingleSpaceIndent + String.Format(ReportContent.PlusFormat, ReportContent.Rounding), summary.DayParts, summary.Total));
            }

            // With DeductTipsFromCash, tips and a second gratuities row are listed before cash;
            // gratuities already appeared once after adjusted gross.
            if (reportOptions.DeductTipsFromCash)
            {
                summary = summaries[SummaryType.Tips];
                orderedSummaries.Add(new OrderedSummaryItem(ReportContent.Tips, summary.DayParts, summary.Total));

                summary = summaries[SummaryType.Gratuities];
                orderedSummaries.Add(new OrderedSummaryItem(ReportContent.Gratuities, summary.DayParts, summary.Total));
            }

            orderedSummaries.Add(new OrderedSummaryItem());
            summary = summaries[SummaryType.CashBalance];
            orderedSummaries.Add(new OrderedSummaryItem(ReportContent.Cash, summary.DayParts, summary.Total));

            orderedSummaries.Add(new OrderedSummaryItem());
            summary = summaries[SummaryType.OrderCount];
            // Order count uses "n0" and guest count uses "0.##", so only these two print without
            // currency; every other row keeps the default "c2".
            orderedSummaries.Add(new OrderedSummaryItem(ReportContent.OrderCount, summary.DayParts, summary.Total, "n0"));

            summary = summaries[SummaryType.GuestCount];
            orderedSummaries.Add(new OrderedSummaryItem(ReportContent.GuestCount, summary.DayParts, summary.Total, "0.##"));

            summary = summaries[SummaryType.OrderAverage];
            orderedSummaries.Add(new OrderedSummaryItem(ReportContent.OrderAverage, summary.DayParts, summary.Total));

            return orderedSummaries;
        }

        /// <summary>
        /// Reads the culture's paper-size locale setting through two GetLocaleInfo calls. The
        /// first, with no buffer and zero length, gets the length, and the second fills a string of
        /// that length. A failed second call or an unlisted code gives Letter.
        /// </summary>
        public static PaperKind GetPaperKind(CultureInfo ci)
        {
            var size = Kernel32.GetLocaleInfo(ci.LCID, LocalePaperSize, null, 0);

            var result = new string(' ', size);

            if (Kernel32.GetLocaleInfo(ci.LCID, LocalePaperSize, result, size) == 0)
            {
                return PaperKind.Letter;
            }

            switch (int.Parse(result))
            {
                case 1:
                    // Letter 8 1/2 x 11 in
                    return PaperKind.Letter;
                case 5:
                    // Legal 8 1/2 x 14 in
                    return PaperKind.Legal;
                case 8:
                    // A3 297 x 420 mm
                    return PaperKind.A3;
                case 9:
                    // A4 210 x 297 mm
                    return PaperKind.A4;
                default:
                    return PaperKind.Letter;
            }
        }

        /// <summary>
        /// Every path returns Letter: a name that fails to parse falls back to it, and the listed
        /// countries share the default branch.
        /// </summary>
        public static PaperKind GetPaperKind(string countryCodeEnum)
        {
            CountryCode countryCode;
            // Enum.TryParse is case-sensitive here and also accepts numeric strings.
            if (!Enum.TryParse(countryCodeEnum, out  countryCode))
            {
                return PaperKind.Letter;
            }

            switch (countryCode)
            { 
                case CountryCode.US: // letter size
                case CountryCode.CA: // letter size
                default: // all other countries are letter size
                        return PaperKind.Letter;
            }
        }
        
        /// <summary>
        /// One immutable report row: a label, per-day-part values keyed by int, a total, and a .NET
        /// format string used to print them.
        /// </summary>
        public class OrderedSummaryItem
        {
            private const string DefaultFormat = "c2";
            private readonly Dictionary<int, RecordDayPart> _dayParts;
            private readonly string _format;
            private readonly string _name;
            private readonly decimal _total;

            /// <summary>
            /// Spacer row: the name and day parts stay null and the total is 0, with the default
            /// format.
            /// </summary>
            public OrderedSummaryItem()
            {
                _format = DefaultFormat;
            }

            /// <summary>
            /// Stores the caller's dictionary itself, so later changes to it show through DayParts.
            /// </summary>
            public OrderedSummaryItem(string name, Dictionary<int, RecordDayPart> dayParts, decimal total, string format = "c2")
            {
                _dayParts = dayParts;
                _format = format;
                _name = name;
                _total = total;
            }

            public Dictionary<int, RecordDayPart> DayParts => _dayParts;
            public string Format => _format;
            public string Name => _name;
            public decimal Total => _total;
        }
    }
}
