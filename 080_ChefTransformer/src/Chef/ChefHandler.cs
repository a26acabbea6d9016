using Chef.Common.Persistence.ETL;
using Chef.Transformer.Handlers;
using Microsoft.Extensions.Logging;
using Pos.Settings;
using Pos.State;
using System;
using System.Linq;
using System.Net;

namespace Chef.Transformer.Chef
{
    /// <summary>
    /// Builds the transformer and client once from location and Chef settings, then converts and
    /// queues each submitted order.
    /// </summary>
    public class ChefHandler
    {
        private readonly TransformationProxy _proxy;
        private readonly ChefClient _client;
        private readonly ILogger _logger;

        public ChefHandler(ChefSettings chefSettings, ILocationSettings locationSettings, ILogger logger)
        {
            _logger = logger;

            _proxy = new(locationSettings, logger);
            _client = new(chefSettings, logger);

            
            logger?.LogInformation($"{nameof(ChefHandler)}: initialized");
           
        }

        /// <summary>
        /// This method is called from order handler - order submitted
        /// to handle external handler which is assigned from the location settings.
        /// </summary>
        /// <param name="order"> TO Map object - which needs to be submitted to external system/ </param>
        /// <param name="resent"> Indicates whether the 417 was already returned once </param>
        /// <returns>
        /// true, indicates successful transmission.
        /// false, indicates that order submit need to be stored to history.
        /// </returns>
        public bool SendOrder(Order order, bool resent = false)
        {
            try
            {
                _logger?.LogInformation($"{nameof(ChefHandler)}: retrieving sale id");

                _logger?.LogInformation($"{nameof(ChefHandler)}: generating etl data");
                ETLExtractedData extractedData = ETLDataGenerator.CreateETLExtractedData(order);

                _logger?.LogInformation($"{nameof(ChefHandler)}: tranforming data to tLog format ..");
                var tlogData = _proxy.TransformData(extractedData);

                // A null transformation result counts as handled, so nothing is queued and the
                // order is not kept for later.
                if (tlogData == null)
                    return true;

                var result = _client.SendRequestToExternal(tlogData);

                // On an expectation-failed status the order is rebuilt and sent once more; a
                // second such status throws and ends in a false result.
                if (result == HttpStatusCode.ExpectationFailed)
                {
                    if (resent)
                        throw new Exception($"{nameof(ChefHandler)}: ExpectationFailed twice");

                    return SendOrder(order, true);
                }

                // Only a status from 200 to 299 counts as success.
                return (int)result >= 200 && (int)result <= 299;
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, $"{nameof(ChefHandler)} error while sending order");
            }

            return false;
        }
    }
}
