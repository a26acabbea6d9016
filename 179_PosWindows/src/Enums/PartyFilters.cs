/*
 * Lists the party filter values, each carrying a Description attribute with its display text; All
 * is pinned to zero, so it is also the default value of the enum.
 */
using System.ComponentModel;

namespace Pos.Windows.Enums
{
    public enum PartyFilters
    {
        [Description("All")]
        All = 0,
        [Description("Arrived")]
        Arrived,
        [Description("Call Ahead")]
        CallAhead,
        [Description("Finished")]
        Finished,
        [Description("Paged")]
        Paged,
        [Description("Preassigned")]
        Preassigned,
        [Description("Seated")]
        Seated,
        [Description("Waiting")]
        Waiting
    }
}
