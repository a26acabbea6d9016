/*
 * Returns a renderer for each of the four item views given a processor. Only InComm is supported
 * and gets a new InCommRenderer on each call; any other processor gets null, which callers must
 * check for before rendering.
 */
using Pos.PrepaidItems.InComm;
using Pos.PrepaidItems.Renderers;

namespace Pos.PrepaidItems
{
    public static class PrepaidItemRendererFactory
    {
        #region Public Methods

        public static IAdminPortalHistoricalItemRenderer GetAdminPortalHistoricalItemRenderer(PrepaidItemProcessor processor)
        {
            return processor == PrepaidItemProcessor.InComm ? new InCommRenderer() : null;
        }

        public static IElectronicReceiptOrderItemRenderer GetElectronicReceiptOrderItemRenderer(PrepaidItemProcessor processor)
        {
            return processor == PrepaidItemProcessor.InComm ? new InCommRenderer() : null;
        }

        public static IOrderListOrderItemRenderer GetOrderListOrderItemRenderer(PrepaidItemProcessor processor)
        {
            return processor == PrepaidItemProcessor.InComm ? new InCommRenderer() : null;
        }

        public static IReceiptOrderItemRenderer GetReceiptOrderItemRenderer(PrepaidItemProcessor processor)
        {
            return processor == PrepaidItemProcessor.InComm ? new InCommRenderer() : null;
        }

        #endregion Public Methods
    }
}
