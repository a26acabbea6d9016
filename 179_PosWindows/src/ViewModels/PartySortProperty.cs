/*
 * Lists the fields a party list can be sorted by, each with a Description attribute giving its
 * display text.
 */
using System.ComponentModel;

namespace Pos.Windows.ViewModels
{
    public enum PartySortProperty
    {
        [Description("Arrival Time")]
        ArrivalTime,
        [Description("Contacted Time")]
        ContactedTime,
        [Description("Minutes Estimated")]
        MinutesEstimated,
        [Description("Minutes Quoted")]
        MinutesQuoted,
        [Description("Minutes Remaining")]
        MinutesRemaining,
        [Description("Minutes Waited")]
        MinutesWaited,
        [Description("Name")]
        Name,
        /// <summary>
        /// The member is named Size, but its description reads Party Size.
        /// </summary>
        [Description("Party Size")]
        Size
    }
}
