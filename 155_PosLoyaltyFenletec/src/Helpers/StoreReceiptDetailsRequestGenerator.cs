/*
 * Assembles one receipt request per call from the order and the caller's destination, key and void
 * flag, taking the version from the injected generator and the item lines from MenuItemHelper with
 * the settings current at that moment.
 */
using Pos.Loyalty.Fenletec.Client;
using Pos.Loyalty.Fenletec.Interfaces;
using Pos.Settings;
using Pos.State;

namespace Pos.Loyalty.Fenletec.Helpers
{
    /// <summary>
    /// The receipt of a closed order (or its void, when the order is reopened) with the order's
    /// lines, totals and destination under the order's key.
    /// </summary>
    public class StoreReceiptDetailsRequestGenerator : IStoreReceiptDetailsRequestGenerator
    {
        private readonly IPosVersionGenerator _posVersionGenerator;
        /// <summary>
        /// Held as a factory and invoked on every request, so each receipt uses the location
        /// settings in effect when it is built.
        /// </summary>
        private readonly System.Func<ILocationSettings> _settings;

        public StoreReceiptDetailsRequestGenerator(IPosVersionGenerator posVersionGenerator, System.Func<ILocationSettings> settings)
        {
            _posVersionGenerator = posVersionGenerator;
            _settings = settings;
        }

        public StoreReceiptDetailsRequest GenerateStoreReceiptDetailsRequest(Order order, Destination destination, string fenletecKey, bool toVoid)
        {
            // Amount and SubtotalAmount both carry SubTotal while Payable carries Total; a null
            // destination leaves RevenueCode and RevenueId null.
            var request = new StoreReceiptDetailsRequest
            {
                Amount = order.SubTotal,
                Payable = order.Total,
                PosVersion = _posVersionGenerator.GetPosVersion(),
                FenletecKey = fenletecKey,
                ReceiptTimestamp = FenletecRequest.FormatReceiptTimestamp(order.OpenTime),
                RevenueCode = destination?.Name,
                RevenueId = destination?.Id.ToString(),
                SubtotalAmount = order.SubTotal,
                ToVoid = toVoid,
                TransactionNumber = order.Id.ToString(),
            };
            request.SetMenuItems(MenuItemHelper.GetMenuItems(order, _settings()));
            return request;
        }
    }
}
