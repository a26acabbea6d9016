/*
 * Declares an internal class whose only member is an empty constructor.
 */
namespace Pos.Reports
{
    class SalesSummaryData
    {
        public SalesSummaryData()
        {
        }
    }
}
