/*
 * Writes DrameMex credit requests and responses to an ILogger, with each message headed by a fixed
 * processor label and the order id. LogRequest serializes a request to JSON with Json.NET, masks
 * the CardGroup fields listed in MaskMapper.CardGroupMaskPaths through MaskString, and logs the
 * indented result at information level. LogResponse converts response XML to JSON the same way.
 * Exceptions raised while building either payload are caught and logged rather than thrown.
 */
using System;
using System.Xml.Linq;
using Syrator.Credit.DrameMex.Requests;
using Syrator.Payment.DrameMex.Logger;
using Syrator.Payment.DrameMex.Requests;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Syrator.Credit.DrameMex.Handlers.Logger
{
    public class DrameMexLogger : IDrameMexLogger
    {
        private const string _mask = "***";
        /// <summary>
        /// Leads every composed message, followed by the order id, as in "DrameMex Credit Processor
        /// - 42:".
        /// </summary>
        private const string _prefix = "DrameMex Credit Processor";

        public DrameMexLogger(ILogger logger)
        {
            _logger = logger;
        }

        public void LogRequest(RequestBase requestBase, long orderId)
        {
            try
            {
                JToken requestToken = new JObject();
                JObject requestObject = new JObject();
                // Only the four credit request types are converted. Any other RequestBase, or a
                // null one, matches no case, so the empty JObject created above is what gets
                // logged.
                switch (requestBase)
                {
                    case CreditAuthorizationRequest creditAuthorizationRequest:
                        requestToken = JToken.FromObject(creditAuthorizationRequest);
                        break;
                    case CreditSaleRequest creditSaleRequest:
                        requestToken = JToken.FromObject(creditSaleRequest);
                        break;
                    case CreditCompletionRequest completionRequest:
                        requestToken = JToken.FromObject(completionRequest);
                        break;
                    case CreditReversalRequest reversalRequest:
                        requestToken = JToken.FromObject(reversalRequest);
                        break;
                }
                requestObject = (JObject)requestToken;

                // Masking runs only when CardGroup exists and has child tokens. Each listed field
                // is read as a string, passed through MaskString and written back under the same
                // name.
                if (requestObject["CardGroup"]?.HasValues ?? false)
                {
                    foreach (var cardGroupStringToMask in MaskMapper.CardGroupMaskPaths)
                    {
                        requestObject["CardGroup"][cardGroupStringToMask] = MaskString(requestObject["CardGroup"].Value<string>(cardGroupStringToMask));
                    }
                }
                var logString = JsonConvert.SerializeObject(requestObject, Newtonsoft.Json.Formatting.Indented);
                LogInformation(logString, orderId);
            }
            catch (Exception ex)
            {
                // Any failure while converting or masking, including a failed cast to JObject,
                // ends here as an error entry instead of reaching the caller.
                LogError($"Failed to {nameof(LogRequest)} in {nameof(DrameMexLogger)}.{nameof(LogRequest)} forrequest: {nameof(requestBase)}", orderId, ex);
            }
        }

        public void LogResponse(XElement creditResponse, long orderId)
        {
            try
            {
                // The whole XML element, root included, becomes JSON text, and no masking is
                // applied to the response.
                var logString = JsonConvert.SerializeXNode(creditResponse, Newtonsoft.Json.Formatting.Indented);
                LogInformation(logString, orderId);
            }
            catch (Exception ex)
            {
                LogError($"Failed to {nameof(LogResponse)} in {nameof(DrameMexLogger)}.{nameof(LogResponse)} forrequest: {nameof(creditResponse)}", orderId, ex);
            }
        }

        public void LogDebug(string message, long? orderId)
        {
            var composedMessage = $"{_prefix} Debug - {orderId}:\n" + message;
            // The null-conditional call makes each level method do nothing when the constructor
            // was given a null logger.
            _logger?.LogDebug(composedMessage);
        }

        public void LogInformation(string message, long? orderId)
        {
            var composedMessage = $"{_prefix} - {orderId}:\n" + message;
            _logger?.LogInformation(composedMessage);
        }

        public void LogWarning(string message, long? orderId, Exception ex = null)
        {
            var composedMessage = $"{_prefix} - {orderId}:\n" + message;
            _logger?.LogWarning(ex, composedMessage);
        }

        public void LogError(string message, long? orderId, Exception ex)
        {
            // Unlike the other levels, the message goes on its own line after a "Message:" label.
            // A null orderId leaves the slot after the dash empty.
            var composedMessage = $"{_prefix} - {orderId}\n" +
                $"Message: {message}\n";

            _logger?.LogError(ex, composedMessage);
        }

        private string MaskString(string valueToMask)
        {
            // Null stays null. A value that fails the Luhn check is replaced whole by the mask,
            // and only a value that passes goes on to CardHelper.MaskNumber.
            if (valueToMask == null)
            {
                return null;
            }

            var luhn = CardHelper.PassesLUHN(valueToMask);
            if (!luhn)
            {
                return _mask;
            }

            return CardHelper.MaskNumber(valueToMask);
        }

        #region Fields

        private ILogger _logger;

        #endregion
    }
}
