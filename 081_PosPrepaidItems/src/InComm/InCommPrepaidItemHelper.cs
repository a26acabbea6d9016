/*
 * Stores and reads InComm prepaid-item fields in an order item's AdditionalData name/value pairs,
 * and builds the property bag for a preauthorization request. The keys are the InCommField enum
 * member names. Writes go through SetNameValuePairValue, which creates AdditionalData on first
 * use. Reads go through GetNameValuePairValue, which returns null when there is no data, and the
 * typed getters turn text they cannot parse into null. The class also turns a processor-error
 * result into a user message and parses swiped track-1 data into a code, a UPC and an amount;
 * renderers and PrepaidItemHelper share one instance through PrepaidItemHelper.InComm.
 */
using System;
using System.Collections.Generic;
using Syrator;
using Pos.Settings;
using Pos.State.Ordering;

namespace Pos.PrepaidItems.InComm
{
    public class InCommPrepaidItemHelper
    {
        #region Public Methods

        /// <summary>
        /// Packs the amount, code, a transaction id from InCommUtilities.GetNewTransactionId and
        /// the UPC into a new InCommPackager, and returns the packager's property bag as the
        /// request data.
        /// </summary>
        public IDictionary<string, object> CreatePreauthorizationRequestData(
            string code, string upc, decimal amount)
        {
            var packager = new InCommPackager()
                .Pack(InCommField.Amount, amount)
                .Pack(InCommField.Code, code)
                .Pack(InCommField.TransactionId, InCommUtilities.GetNewTransactionId())
                .Pack(InCommField.Upc, upc);
            return packager.PropertyBag;
        }

        /// <summary>
        /// Reads back the Amount text that InitializeOrderItem wrote with decimal.ToString(). A
        /// missing, empty or non-numeric value gives null rather than zero, so callers can tell "no
        /// amount" apart from an amount of 0.
        /// </summary>
        internal decimal? GetAmount(NameValuePairs nameValuePairs)
        {
            decimal amount;
            string amountString = GetNameValuePairValue(nameValuePairs, InCommField.Amount);
            if (!string.IsNullOrEmpty(amountString) && decimal.TryParse(amountString, out amount))
            {
                return amount;
            }

            return null;
        }

        /// <summary>
        /// Maps item type to InComm activation: Code to ActivateCode, CodeOnReceipt to GetActiveCode,
        /// PinOnReceipt to GetPin; other types give null.
        /// </summary>
        internal InCommActivationType? GetActivationType(PrepaidItemType? prepaidItemType)
        {
            if (prepaidItemType != null)
            {
                switch (prepaidItemType.GetValueOrDefault())
                {
                    case (PrepaidItemType.Code):
                        return InCommActivationType.ActivateCode;

                    case (PrepaidItemType.CodeOnReceipt):
                        return InCommActivationType.GetActiveCode;

                    case (PrepaidItemType.PinOnReceipt):
                        return InCommActivationType.GetPin;
                }
            }

            return null;
        }

        /// <summary>
        /// Follows the same pattern as GetAmount: the text that SetOrderItemAuthorizationId wrote
        /// with long.ToString() is parsed back to a long, and missing or unparsable text gives
        /// null.
        /// </summary>
        internal long? GetAuthorizationId(NameValuePairs nameValuePairs)
        {
            long authorizationId;
            string authorizationIdString = GetNameValuePairValue(nameValuePairs, InCommField.AuthorizationId);
            if (!string.IsNullOrEmpty(authorizationIdString) && long.TryParse(authorizationIdString, out authorizationId))
            {
                return authorizationId;
            }

            return null;
        }

        internal string GetCode(NameValuePairs nameValuePairs)
        {
            return GetNameValuePairValue(nameValuePairs, InCommField.Code);
        }

        /// <summary>
        /// Keys are the enum member names from ToString(). Renaming an InCommField member changes
        /// its key, so values already stored under the old name would no longer be found.
        /// </summary>
        private string GetNameValuePairValue(NameValuePairs nameValuePairs, InCommField field)
        {
            return GetNameValuePairValue(nameValuePairs, field.ToString());
        }

        private string GetNameValuePairValue(NameValuePairs nameValuePairs, string name)
        {
            // A null collection reads as a missing value instead of throwing. This lets the
            // renderers call the getters on items that never held any InComm data.
            if (nameValuePairs == null)
            {
                return null;
            }

            return nameValuePairs.GetValue(name);
        }

        internal string GetPin(NameValuePairs nameValuePairs)
        {
            return GetNameValuePairValue(nameValuePairs, InCommField.Pin);
        }

        /// <summary>
        /// Builds a user-facing message from a result's data. Any result code other than
        /// ProcessorError gives null, and so does result data with no ResponseCode field.
        /// </summary>
        internal string GetProcessorErrorMessage(PrepaidItemProcessorResult result)
        {
            if (result.ResultCode != PrepaidItemProcessorResultCode.ProcessorError)
            {
                return null;
            }

            // check response code
            var packager = new InCommPackager(result.ResultData);
            if (!packager.HasField(InCommField.ResponseCode))
            {
                return null;
            }

            string responseCode = packager.Unpack<string>(InCommField.ResponseCode);
            // Four response codes map to fixed resource strings. Any other code falls through to a
            // generic bracketed form: for example, code "05" with text "Declined" gives "[Declined
            // (05)]".
            switch (responseCode)
            {
                case ("19"):
                    {
                        return InCommResources.NoPinAvailable;
                    }
                case ("21"):
                    {
                        return InCommResources.InvalidAmount;
                    }
                case ("30"):
                    {
                        return InCommResources.CardAlreadyActive;
                    }
                case ("43"):
                    {
                        return InCommResources.InvalidCard;
                    }
            }

            // When there is no ResponseText, only the code is shown, for example "[05]".
            if (!packager.HasField(InCommField.ResponseText))
            {
                return string.Format("[{0}]", responseCode);
            }

            string responseText = packager.Unpack<string>(InCommField.ResponseText);
            return string.Format("[{0} ({1})]", responseText, responseCode);
        }

        internal string GetUpc(NameValuePairs nameValuePairs)
        {
            return GetNameValuePairValue(nameValuePairs, InCommField.Upc);
        }

        /// <summary>
        /// Writes the UPC and the amount into the item's AdditionalData. The code is written only
        /// when it is non-null, so passing a null code leaves any existing Code value untouched.
        /// The amount is stored as amount.ToString(), which GetAmount parses back.
        /// </summary>
        public void InitializeOrderItem(OrderItem orderItem, string code, string upc, decimal amount)
        {
            if (code != null)
            {
                SetOrderItemCode(orderItem, code);
            }

            SetNameValuePairValue(orderItem, InCommField.Upc, upc);
            SetNameValuePairValue(orderItem, InCommField.Amount, amount.ToString());
        }

        /// <summary>
        /// Expects text of the form B&lt;code&gt;^&lt;upc&gt;$&lt;amount&gt;^&lt;rest&gt;: exactly
        /// three '^' segments, the first starting with 'B', and the second splitting into exactly
        /// two non-empty '$' pieces. The amount piece is divided by 100, so "B1234^0799$2500^X"
        /// gives code "1234", UPC "0799" and amount 25. Null or empty input throws
        /// ArgumentNullException; any other mismatch returns null.
        /// </summary>
        public Track1Data ParseTrack1Data(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                throw new ArgumentNullException("data");
            }

            string[] splits = data.Split(new[] { '^' });
            if (splits.Length != 3)
            {
                return null;
            }

            string code = null;
            if (splits[0][0] != 'B' || splits.Length <= 1)
            {
                return null;
            }
            code = splits[0].Substring(1);

            // RemoveEmptyEntries drops empty pieces, so "0799$$2500" still yields a UPC and an
            // amount, while "0799$" yields one piece and is rejected.
            splits = splits[1].Split(new[] { '$' }, StringSplitOptions.RemoveEmptyEntries);
            if (splits.Length != 2)
            {
                return null;
            }

            decimal amount;
            if (!decimal.TryParse(splits[1], out amount))
            {
                return null;
            }

            amount = amount / new decimal(100);
            return new Track1Data(code, splits[0], amount);
        }

        /// <summary>
        /// Read-only holder for the values from ParseTrack1Data. Its constructor is internal, so
        /// only code in this assembly can create one.
        /// </summary>
        public class Track1Data
        {
            private readonly decimal _amount;
            private readonly string _code;
            private readonly string _upc;

            public decimal Amount
            {
                get { return _amount; }
            }

            public string Code
            {
                get { return _code; }
            }

            public string Upc
            {
                get { return _upc; }
            }

            internal Track1Data(string code, string upc, decimal amount)
            {
                _code = code;
                _upc = upc;
                _amount = amount;
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Creates AdditionalData on the first write, so the public setters need not check for it.
        /// Later writes to the same name go to that same collection.
        /// </summary>
        private void SetNameValuePairValue(OrderItem orderItem, string name, string value)
        {
            if (orderItem.AdditionalData == null)
            {
                orderItem.AdditionalData = new NameValuePairs();
            }

            orderItem.AdditionalData.SetValue(name, value);
        }

        private void SetNameValuePairValue(OrderItem orderItem, InCommField field, string value)
        {
            SetNameValuePairValue(orderItem, field.ToString(), value);
        }

        /// <summary>
        /// Stores the id as text with long.ToString(); GetAuthorizationId parses it back to a long.
        /// </summary>
        internal void SetOrderItemAuthorizationId(OrderItem orderItem, long authorizationId)
        {
            SetNameValuePairValue(orderItem, InCommField.AuthorizationId, authorizationId.ToString());
        }

        internal void SetOrderItemCode(OrderItem orderItem, string code)
        {
            SetNameValuePairValue(orderItem, InCommField.Code, code);
        }

        internal void SetOrderItemPin(OrderItem orderItem, string pin)
        {
            SetNameValuePairValue(orderItem, InCommField.Pin, pin);
        }

        internal void SetOrderItemTransactionId(OrderItem orderItem, string transactionId)
        {
            SetNameValuePairValue(orderItem, InCommField.TransactionId, transactionId);
        }

        #endregion Private Methods
    }
}
