using System;
using System.Collections.Generic;

namespace Pos.Reports
{
    /// <summary>
    /// The parts of a split item share its SplitItemId: a report counts the item once, on the
    /// first part it meets for the location, business date and group (revenue center,
    /// destination, or 0 for none). An item that is not split (SplitItemId 0) always counts.
    /// </summary>
    public class ReportSplitItemTracker
    {
        private readonly HashSet<Tuple<Guid, DateTime, short, int>> _seen = new HashSet<Tuple<Guid, DateTime, short, int>>();

        public bool CanAdd(Guid locationId, DateTime businessDate, short splitItemId, int groupId = 0)
        {
            return splitItemId == 0 || _seen.Add(Tuple.Create(locationId, businessDate.Date, splitItemId, groupId));
        }
    }
}
