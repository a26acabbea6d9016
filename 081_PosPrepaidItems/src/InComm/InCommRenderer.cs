/*
 * Renders the InComm fields kept in an item's AdditionalData as text lines for four views: admin
 * portal history, electronic receipt, order list and printed receipt. All values come through the
 * shared PrepaidItemHelper.InComm reader, so missing or unparsable fields are simply left out.
 * Each line follows a "label: value" pattern, with amounts formatted as currency in the current
 * culture. The history and electronic-receipt views share GetDetailsCommon, while the order list
 * and the printed receipt each build their own lines, with differences in which fields appear.
 */
using Syrator;
using System.Collections.Generic;
using Pos.PrepaidItems.Renderers;
using Pos.State.Ordering;

namespace Pos.PrepaidItems.InComm
{
    internal class InCommRenderer :
        IAdminPortalHistoricalItemRenderer,
        IElectronicReceiptOrderItemRenderer,
        IOrderListOrderItemRenderer,
        IReceiptOrderItemRenderer
    {
        #region Constants

        /// <summary>
        /// Placeholder 0 takes an InCommResources label and placeholder 1 takes the value.
        /// </summary>
        private const string FormatString = "{0}: {1}";

        #endregion Constants

        #region Private Methods

        /// <summary>
        /// Adds the amount, code, PIN and authorization id in that order, each only when present;
        /// empty code or PIN strings are skipped. The UPC never appears here. An item with no
        /// AdditionalData gives an empty array.
        /// </summary>
        private string[] GetDetailsCommon(NameValuePairs additionalData)
        {
            var details = new List<string>();

            decimal? amount = PrepaidItemHelper.InComm.GetAmount(additionalData);
            if (amount != null)
            {
                details.Add(string.Format(FormatString, InCommResources.Amount, amount.Value.ToString("C")));
            }

            var code = PrepaidItemHelper.InComm.GetCode(additionalData);
            if (!string.IsNullOrEmpty(code))
            {
                details.Add(string.Format(FormatString, InCommResources.Code, code));
            }

            var pin = PrepaidItemHelper.InComm.GetPin(additionalData);
            if (!string.IsNullOrEmpty(pin))
            {
                details.Add(string.Format(FormatString, InCommResources.Pin, pin));
            }

            long? authorizationId = PrepaidItemHelper.InComm.GetAuthorizationId(additionalData);
            if (authorizationId != null)
            {
                details.Add(string.Format(FormatString, InCommResources.AuthorizationId, authorizationId.ToString()));
            }

            return details.ToArray();
        }

        #endregion Private Methods

        #region IAdminPortalHistoricalItemRenderer Members

        string[] IAdminPortalHistoricalItemRenderer.GetItemDetails(Historical.HistoricalItem item)
        {
            return GetDetailsCommon(item.AdditionalData);
        }

        #endregion IAdminPortalHistoricalItemRenderer Members

        #region IElectronicReceiptOrderItemRenderer Members

        string[] IElectronicReceiptOrderItemRenderer.GetItemDetails(OrderItem orderItem)
        {
            return GetDetailsCommon(orderItem.AdditionalData);
        }

        #endregion IElectronicReceiptOrderItemRenderer Members

        #region IOrderListOrderItemRenderer Members

        /// <summary>
        /// Starts with the Activated marker when the item's activation flag reads true. It then
        /// shows only one identifier, choosing the code first, then the PIN, then the UPC, so the
        /// PIN is hidden whenever a code exists. The authorization id uses the shorter AuthId
        /// label.
        /// </summary>
        string[] IOrderListOrderItemRenderer.GetItemDetails(OrderItem item)
        {
            var details = new List<string>();

            if (item.GetIsPrepaidItemActivated())
            {
                details.Add(InCommResources.Activated);
            }

            decimal? amount = PrepaidItemHelper.InComm.GetAmount(item.AdditionalData);
            if (amount != null)
            {
                details.Add(string.Format(FormatString, InCommResources.Amount, amount.Value.ToString("C")));
            }

            var code = PrepaidItemHelper.InComm.GetCode(item.AdditionalData);
            if (!string.IsNullOrEmpty(code))
            {
                details.Add(string.Format(FormatString, InCommResources.Code, code));
            }
            else
            {
                code = PrepaidItemHelper.InComm.GetPin(item.AdditionalData);
                if (!string.IsNullOrEmpty(code))
                {
                    details.Add(string.Format(FormatString, InCommResources.Pin, code));
                }
                else
                {
                    code = PrepaidItemHelper.InComm.GetUpc(item.AdditionalData);
                    if (!string.IsNullOrEmpty(code))
                    {
                        details.Add(string.Format(FormatString, InCommResources.Upc, code));
                    }
                }
            }

            long? authorizationId = PrepaidItemHelper.InComm.GetAuthorizationId(item.AdditionalData);
            if (authorizationId != null)
            {
                details.Add(string.Format(FormatString, InCommResources.AuthId, authorizationId.ToString()));
            }

            return details.ToArray();
        }

        #endregion IOrderListOrderItemRenderer Members

        #region IReceiptOrderItemRenderer Members

        /// <summary>
        /// Writes lines straight into the print job through AddRightLine instead of returning an
        /// array. The code and PIN are tested only for null, so an empty string still prints its
        /// label followed by no value.
        /// </summary>
        void IReceiptOrderItemRenderer.AddItemDetail(OrderItem orderItem, PrintJob printJob)
        {
            decimal? amount = PrepaidItemHelper.InComm.GetAmount(orderItem.AdditionalData);
            if (amount != null)
            {
                printJob.AddRightLine(string.Format(FormatString, InCommResources.Amount, amount.Value.ToString("C")));
            }

            string code = PrepaidItemHelper.InComm.GetCode(orderItem.AdditionalData);
            if (code != null)
            {
                printJob.AddRightLine(string.Format(FormatString, InCommResources.Code, code));
            }

            string pin = PrepaidItemHelper.InComm.GetPin(orderItem.AdditionalData);
            if (pin != null)
            {
                printJob.AddRightLine(string.Format(FormatString, InCommResources.Pin, pin));
            }

            long? authorizationId = PrepaidItemHelper.InComm.GetAuthorizationId(orderItem.AdditionalData);
            if (authorizationId != null)
            {
                printJob.AddRightLine(string.Format(FormatString, InCommResources.AuthorizationId, authorizationId.ToString()));
            }
        }

        #endregion IReceiptOrderItemRenderer Members
    }
}
