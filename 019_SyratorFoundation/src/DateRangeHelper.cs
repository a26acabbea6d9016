/*
 * Checks that both ends of a DateRange pass the DateTimeHelper SQL date checks; End is tested
 * first, and if it fails Start is not checked.
 */
namespace Syrator.Foundation
{
    public static class DateRangeHelper
    {
        public static bool IsValidSqlDateTime(DateRange dateRange)
        {
            return DateTimeHelper.IsValidSqlDateTime(dateRange.End) && DateTimeHelper.IsValidSqlDateTime(dateRange.Start);
        }

        public static bool IsValidSqlSmallDateTime(DateRange dateRange)
        {
            return DateTimeHelper.IsValidSqlSmallDateTime(dateRange.End) && DateTimeHelper.IsValidSqlSmallDateTime(dateRange.Start);
        }
    }
}
