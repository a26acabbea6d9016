/*
 * Lifecycle states an integration order can report.
 */
namespace Syrator.Integration.OrderEvents
{
    public enum OrderStates
    {
        Unknown,
        Open,
        Totaled,
        Paid,
        Canceled,
        Closed
    }
}
