/*
 * Checks how ReportHelper splits a date range and a set of locations into batches of location and
 * date-range pieces, and that it rejects a reversed range or an empty location list.
 */
using System;
using System.Linq;
using Pos.Reports;
using Syrator.Foundation;
using Xunit;

namespace Enterprise.Tests.PosSettings
{
    /// <summary>The report data helpers of 132 (ReportHelper).</summary>
    public class ReportHelperTests
    {
        [Fact]
        public void LocationDaysAreSplitIntoBatchesOfConsecutiveDaysPerLocation()
        {
            // The locations are listed out of order, but the expected batches begin with
            // locations[1] and end with locations[0], so the helper orders locations by their Guid
            // values.
            var locations = new[] { new Guid("00000000-0000-0000-0000-000000000003"), new Guid("00000000-0000-0000-0000-000000000001"), new Guid("00000000-0000-0000-0000-000000000002") };
            var range = new DateRange(new DateTime(2024, 3, 1), new DateTime(2024, 3, 20));

            var batches = ReportHelper.DetermineLocationAndDateRangeCombinations(range, locations);

            // 3 locations x 20 days = 60 pairs, in batches of 30, ordered by location then day.
            Assert.Equal(2, batches.Count);
            // Batch 0 holds all 20 days of the first location as one range plus days 1 to 10 of
            // the second, 20 + 10 = 30 pairs. Batch 1 holds the second location's other 10 days
            // plus the third's 20.
            Assert.Equal(new[] { locations[1], locations[2] }, batches[0].Select(i => i.LocationId));
            Assert.Equal(new DateRange(new DateTime(2024, 3, 1), new DateTime(2024, 3, 20)), batches[0][0].DateRange);
            Assert.Equal(new DateRange(new DateTime(2024, 3, 1), new DateTime(2024, 3, 10)), batches[0][1].DateRange);
            Assert.Equal(new[] { locations[2], locations[0] }, batches[1].Select(i => i.LocationId));
            Assert.Equal(new DateRange(new DateTime(2024, 3, 11), new DateTime(2024, 3, 20)), batches[1][0].DateRange);
        }

        [Fact]
        public void AReversedRangeOrNoLocationIsRejected()
        {
            var location = new[] { Guid.NewGuid() };
            // xUnit's Assert.Throws requires the exact exception type. The reversed range must
            // throw ArgumentException itself, and the empty array, which is not null, must throw
            // ArgumentNullException.
            Assert.Throws<ArgumentException>(() => ReportHelper.DetermineLocationAndDateRangeCombinations(new DateRange(new DateTime(2024, 3, 2), new DateTime(2024, 3, 1)), location));
            Assert.Throws<ArgumentNullException>(() => ReportHelper.DetermineLocationAndDateRangeCombinations(new DateRange(new DateTime(2024, 3, 1)), new Guid[0]));
        }
    }
}
