/*
 * Drives activation and reversal of a prepaid order item through an InComm client. The item's id
 * and the location settings choose an activation type, and that type chooses the client call. On
 * success, the item's activated flag and the returned authorization and transaction ids are
 * written back onto the item through the helper. A code or pin stored at activation is read back
 * when the item is deactivated, so ActivateItem must succeed before DeactivateItem is allowed.
 * Preauthorization passes a raw property bag straight to the client.
 */
using System;
using System.Text;
using Pos.Settings;
using Pos.State.Ordering;

namespace Pos.PrepaidItems.InComm
{
    internal class InCommPrepaidItemProcessor : IPrepaidItemProcessor
    {
        private readonly InCommServiceClientBase _client;
        private readonly ILocationSettings _settings;

        private InCommPrepaidItemHelper ItemHelper
        {
            get { return PrepaidItemHelper.InComm; }
        }

        internal InCommPrepaidItemProcessor(InCommServiceClientBase client, ILocationSettings settings)
        {
            _client = client;
            _settings = settings;
        }

        /// <summary>
        /// Requires a prepaid item that is not yet activated, or it throws
        /// InvalidOperationException; a missing amount also throws, because .Value is read on a
        /// nullable. A null activation type, or one not handled below, gives NotSupportedException.
        /// Any result other than Success leaves the item unchanged and is returned as is.
        /// </summary>
        public PrepaidItemProcessorResult ActivateItem(OrderItem orderItem)
        {
            if (!IsPrepaidItem(orderItem) || IsItemActivated(orderItem)) throw new InvalidOperationException();

            // Get the type of prepaid that's indicated by the ItemId
            var itemType = PrepaidItemHelper.GetPrepaidItemType(orderItem.ItemId, _settings);
            
            // Get the indicated activation type
            var activationType = ItemHelper.GetActivationType(itemType);

            // Get values from item additional data
            var amount = ItemHelper.GetAmount(orderItem.AdditionalData).Value;
            var upc    = ItemHelper.GetUpc(orderItem.AdditionalData);

            PrepaidItemProcessorResult result = null;

            if (activationType != null)
            {
                switch (activationType.Value)
                {
                    // The code is already stored on the item, so it is sent with the request; on
                    // success only the two ids come back to be stored.
                    case InCommActivationType.ActivateCode:
                    {
                        var code = ItemHelper.GetCode(orderItem.AdditionalData);
                        result = _client.ActivateCode(code, upc, amount);

                        if (result.ResultCode == PrepaidItemProcessorResultCode.Success)
                        {
                            PrepaidItemHelper.SetIsPrepaidItemActivated(orderItem, true);

                            var packager = new InCommPackager(result.ResultData);

                            SetAuthorizationId(orderItem, packager);
                            SetTransactionId(orderItem, packager);
                        }
                        else if (result.ResultCode == PrepaidItemProcessorResultCode.ProcessorError)
                            TraceProcessorErrorResult(upc, code, result);
                            
                        break;
                    }
                    // Here the service supplies the code, so after success it is unpacked and
                    // stored on the item, where DeactivateItem later reads it for
                    // ReturnActiveCode.
                    case InCommActivationType.GetActiveCode:
                    {
                        result = _client.RequestActiveCode(upc, amount);

                        if (result.ResultCode == PrepaidItemProcessorResultCode.Success)
                        {
                            PrepaidItemHelper.SetIsPrepaidItemActivated(orderItem, true);

                            var packager = new InCommPackager(result.ResultData);

                            SetAuthorizationId(orderItem, packager);
                            SetTransactionId(orderItem, packager);

                            var code = packager.Unpack<string>(InCommField.Code);
                            ItemHelper.SetOrderItemCode(orderItem, code);
                        }
                        else if (result.ResultCode == PrepaidItemProcessorResultCode.ProcessorError)
                            TraceProcessorErrorResult(upc, null, result);
                            
                        break;
                    }
                    // Works like the active-code case, but the service returns a pin, which
                    // DeactivateItem later passes to ReturnPin.
                    case InCommActivationType.GetPin:
                    {
                        result = _client.RequestPin(upc, amount);

                        if (result.ResultCode == PrepaidItemProcessorResultCode.Success)
                        {
                            PrepaidItemHelper.SetIsPrepaidItemActivated(orderItem, true);

                            var packager = new InCommPackager(result.ResultData);

                            SetAuthorizationId(orderItem, packager);
                            SetTransactionId(orderItem, packager);

                            var pin = packager.Unpack<string>(InCommField.Pin);
                            ItemHelper.SetOrderItemPin(orderItem, pin);
                        }
                        else if (result.ResultCode == PrepaidItemProcessorResultCode.ProcessorError)
                            TraceProcessorErrorResult(upc, null, result);
                            
                        break;
                    }
                    default:
                        throw new NotSupportedException();
                }
            }
            else
                throw new NotSupportedException();

            return result;
        }

        /// <summary>
        /// Mirrors ActivateItem: it requires an activated prepaid item, and each activation type
        /// maps to its reversal call using the code or pin stored on the item. The default case and
        /// a null type throw before result is read, so result is always set when the success check
        /// runs.
        /// </summary>
        public PrepaidItemProcessorResult DeactivateItem(OrderItem orderItem)
        {
            if (!IsPrepaidItem(orderItem) || !IsItemActivated(orderItem)) throw new InvalidOperationException();

            // Get the type of prepaid that's indicated by the ItemId
            var itemType = PrepaidItemHelper.GetPrepaidItemType(orderItem.ItemId, _settings);
            
            // Get the indicated activation type
            var activationType = ItemHelper.GetActivationType(itemType);

            // Get values from item additional data
            var amount = ItemHelper.GetAmount(orderItem.AdditionalData).Value;
            var upc    = ItemHelper.GetUpc(orderItem.AdditionalData);

            PrepaidItemProcessorResult result = null;

            if (activationType != null)
            {
                switch (activationType.Value)
                {
                    case InCommActivationType.ActivateCode:
                    {
                        var code = ItemHelper.GetCode(orderItem.AdditionalData);
                        result = _client.DeactivateCode(code, upc, amount);
                        break;
                    }
                    case InCommActivationType.GetActiveCode:
                    {
                        var code = ItemHelper.GetCode(orderItem.AdditionalData);
                        result = _client.ReturnActiveCode(code, upc, amount);
                        break;
                    }
                    case InCommActivationType.GetPin:
                    {
                        var pin = ItemHelper.GetPin(orderItem.AdditionalData);
                        result = _client.ReturnPin(pin, upc, amount);
                        break;
                    }
                    default:
                        throw new NotSupportedException();
                }
            }
            else
                throw new NotSupportedException();

            // Unlike activation, the reversal's ids replace the ones stored at activation, and the
            // flag is cleared so that ActivateItem will accept the item again.
            if (result.ResultCode == PrepaidItemProcessorResultCode.Success)
            {
                PrepaidItemHelper.SetIsPrepaidItemActivated(orderItem, false);

                var packager = new InCommPackager(result.ResultData);
                SetAuthorizationId(orderItem, packager);
                SetTransactionId(orderItem, packager);
            }

            return result;
        }

        private bool IsItemActivated(OrderItem orderItem)
        {
            return PrepaidItemHelper.GetIsPrepaidItemActivated(orderItem);
        }

        private bool IsPrepaidItem(OrderItem orderItem)
        {
            return PrepaidItemHelper.IsPrepaidItem(orderItem, _settings);
        }

        /// <summary>
        /// The bag goes to the client unchanged; InCommServiceClient and InCommServiceClientFake
        /// read Amount, TransactionId, Upc and Code from it and return InvalidRequest if any of
        /// them is missing or of the wrong type.
        /// </summary>
        public PrepaidItemProcessorResult PreauthorizeItem(System.Collections.Generic.IDictionary<string, object> propertyBag)
        {
            return _client.Preauthorize(propertyBag);
        }

        private void SetAuthorizationId(OrderItem orderItem, InCommPackager packager)
        {
            // Unpack<long> needs the result to hold a boxed long under AuthorizationId; an int or
            // a string stored there throws InvalidCastException.
            var authorizationId = packager.Unpack<long>(InCommField.AuthorizationId);
            ItemHelper.SetOrderItemAuthorizationId(orderItem, authorizationId);
        }

        private void SetTransactionId(OrderItem orderItem, InCommPackager packager)
        {
            var transactionId = packager.Unpack<string>(InCommField.TransactionId);
            ItemHelper.SetOrderItemTransactionId(orderItem, transactionId);
        }

        /// <summary>
        /// Builds text such as "UPC:123  Code:ABC  Response Code:..." from whichever parts are
        /// present. The code part is skipped when null or empty, which is what the active-code and
        /// pin paths pass.
        /// </summary>
        private void TraceProcessorErrorResult(string upc, string code, PrepaidItemProcessorResult result)
        {
            if (result.ResultCode != PrepaidItemProcessorResultCode.ProcessorError) return;

            var message = new StringBuilder();
            message.AppendFormat("UPC:{0}  ", upc);
            if (!String.IsNullOrEmpty(code))
                message.AppendFormat("Code:{0}  ", code);
            object objResponseCode;
            // The response keys are looked up by literal string, and each append is skipped when
            // its key is absent.
            if (result.ResultData.TryGetValue("ResponseCode", out objResponseCode))
                message.AppendFormat("Response Code:{0}  ", objResponseCode);
            if (result.ResultData.TryGetValue("ResponseText", out objResponseCode))
                message.AppendFormat("Response Text:{0}  ", objResponseCode);
        }
    }
}
