/*
 * Writes gift-processor traffic and messages to an injected ILogger, each prefixed with a fixed
 * label and the order id. LogRequest turns a request object into a JSON tree and masks the
 * CardGroup fields named in MaskMapper before logging it as information. LogResponse turns the
 * response XML into indented JSON and logs it unmasked. Both catch their own failures and report
 * them through LogError instead of throwing. When no logger was supplied, every log method does
 * nothing.
 */
namespace Syrator.Gift.DrameMex.Logger
{
    #region

    using System;
    using System.Xml.Linq;
    using Microsoft.Extensions.Logging;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Payment.DrameMex.Logger;
    using Payment.DrameMex.Requests;
    using Credit;

    #endregion

    public class DrameMexLogger : IDrameMexLogger
    {
        #region Fields

        /// <summary>
        /// Replaces the whole value of any masked card field that does not pass the Luhn check,
        /// such as track data or a security code.
        /// </summary>
        private const string _mask = "***";
        private const string _prefix = "DrameMex Gift Processor";
        /// <summary>
        /// May be null; each log method calls it through ?. so a null logger silently drops every
        /// message.
        /// </summary>
        private ILogger _logger;

        #endregion

        #region Constructors

        public DrameMexLogger(ILogger logger)
        {
            _logger = logger;
        }

        #endregion

        #region Public Methods

        public void LogRequest(RequestBase requestBase, long orderId)
        {
            try
            {
                JObject requestJObject = new JObject();

                // Builds a JSON tree from the request's public properties, so card fields can be
                // overwritten in the tree without touching the request object.
                requestJObject = JObject.FromObject(requestBase);

                // Masking runs only when CardGroup exists and has children; a missing or empty
                // group is logged as serialized.
                if (requestJObject["CardGroup"]?.HasValues == true)
                {
                    foreach (var path in MaskMapper.CardGroupMaskPaths)
                    {
                        // Each listed field is read as text, passed through MaskString and written
                        // back; a null value stays null.
                        requestJObject["CardGroup"][path] = MaskString(requestJObject["CardGroup"].Value<string>(path));
                    }
                }

                // The masked tree becomes indented JSON text despite the variable name.
                var xmlString = JsonConvert.SerializeObject(requestJObject, Formatting.Indented);
                LogInformation(xmlString, orderId);
            }
            catch (Exception ex)
            {
                // A serialization or masking failure ends here, so the caller's payment flow is
                // not interrupted by logging.
                LogError("Failed to LogRequest in DrameMexLogger.LogRequest for" +
                    $"request: {nameof(requestBase)}", orderId, ex);
            }
        }

        public void LogResponse(XElement creditResponse, long orderId)
        {
            try
            {
                // The response element is converted to indented JSON and logged without any
                // masking.
                var xml = JsonConvert.SerializeXNode(creditResponse, Newtonsoft.Json.Formatting.Indented);
                LogInformation(xml, orderId);
            }
            catch (Exception ex)
            {
                LogError("Failed to LogResponse in DrameMexLogger.LogResponse for" +
                    $"request: {nameof(creditResponse)}", orderId, ex);
            }
        }

        #endregion

        #region Log Methods

        /// <summary>
        /// Logs all common messages as required, calls the logger passed in.
        /// </summary>
        /// <param name="message">The message you want to log</param>
        public void LogDebug(string message, long? orderId)
        {
            // Layout is "<prefix> Debug - <orderId>:" then a newline and the message; a null
            // orderId leaves the id empty, giving "DrameMex Gift Processor Debug - :".
            var logMessage = $"{_prefix} Debug - {orderId}:\n" +
                            $"{message}";

            _logger?.LogDebug(logMessage);
        }

        public void LogInformation(string message, long? orderId)
        {
            var logMessage = $"{_prefix} - {orderId}:\n" +
                            $"{message}";

            _logger?.LogInformation(logMessage);
        }

        public void LogWarning(string message, long? orderId, Exception ex = null)
        {
            var logMessage = $"{_prefix} - {orderId}:\n" +
                            $"{message}";

            _logger?.LogWarning(ex, logMessage);
        }

        public void LogError(string message, long? orderId, Exception ex)
        {
            // The error layout differs from the others: no colon after the id, a "Message:" label
            // and a trailing newline, with the exception passed separately to the logger.
            var logMessage = $"{_prefix} - {orderId}\n" +
                            $"Message: " + message + "\n";

            _logger?.LogError(ex, logMessage);
        }

        #endregion

        /// <summary>
        /// A value that passes the Luhn check is treated as a card number and shortened by
        /// CardHelper.MaskNumber; anything else becomes "***", and null is returned unchanged.
        /// </summary>
        private string MaskString(string valueToMask)
        {
            if (valueToMask == null)
            {
                return null;
            }
            return CardHelper.PassesLUHN(valueToMask)
                ? CardHelper.MaskNumber(valueToMask)
                : _mask;
        }
    }
}
