/*
 * Turns a HistoricalItem into lines of detail text for the admin portal.
 */
using Pos.Historical;

namespace Pos.PrepaidItems.Renderers
{
    public interface IAdminPortalHistoricalItemRenderer
    {
        string[] GetItemDetails(HistoricalItem item);
    }
}
