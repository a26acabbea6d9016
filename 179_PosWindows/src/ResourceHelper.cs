using Pos.Windows.Resources;

namespace Pos.Windows
{
    /// <summary>
    /// The party and seat captions of a destination: its label overrides where set, else the
    /// register's own captions.
    /// </summary>
    public static class ResourceHelper
    {
        public static string GetPartyResource(Destination destination)
        {
            return string.IsNullOrEmpty(destination?.PartyLabelOverride) ? UserMessages.Party : destination.PartyLabelOverride;
        }

        /// <summary>
        /// A format with the seat number as {0}, for example "Seat {0}" or "Guest {0}".
        /// </summary>
        public static string GetSeatResource(Destination destination)
        {
            return string.IsNullOrEmpty(destination?.SeatLabelOverride) ? UserMessages.Seat : destination.SeatLabelOverride + " {0}";
        }
    }
}
