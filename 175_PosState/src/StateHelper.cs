/*
 * Tells whether a future pickup time falls within the location's maximum days of advance ordering.
 */
using Pos.Settings;
using System;

namespace Pos.State
{
    public static class StateHelper
    {
        public static bool IsFutureDateOrderPickupTimeWithinMaximumDaysInAdvance(DateTime pickupTime, ILocationSettings settings, bool isLocalTime = false)
        {
            var maxDaysInAdvance = settings.Options.FutureOrdering.MaximumDaysInAdvance;
            var locationOptions = settings.Options.Location;

            // Converts to location time unless already local. TimeSpan.Days counts only whole
            // days, so 2 days 23 hours counts as 2.
            var pickupTimeInLocalTime = isLocalTime ? pickupTime : locationOptions.GetLocalTime(pickupTime);
            var currentTime = locationOptions.GetCurrentTime();
            var daysDiff = (pickupTimeInLocalTime - currentTime).Days;

            return daysDiff <= maxDaysInAdvance;
        }
    }
}
