/*
 * Adapts POS location settings to the shared transformation code and forwards orders to it. The
 * constructor copies the configured items, tenders, destinations and discounts into lists of the
 * common settings types and creates one TransformationHandler with them; TransformData then passes
 * each extracted order to that handler and returns its tlog header unchanged. The settings are
 * read once, so later changes to locationSettings do not reach the handler.
 */
using Chef.Common.Persistence.ETL;
using Chef.Common.Persistence.Settings;
using Chef.Common.TLog.Header;
using Chef.Transformer.Handlers;
using Microsoft.Extensions.Logging;
using Pos.Settings;
using System.Collections.Generic;
using System.Linq;

namespace Chef.Transformer.Chef
{
    public class TransformationProxy
    {
        /// <summary>
        /// Built once in the constructor and reused for every TransformData call.
        /// </summary>
        private readonly TransformationHandler _transformationHandler;

        /// <summary>
        /// Each settings list takes only some fields of the source entries, for example an item
        /// keeps price, description, Plu and id, and a discount's granularity is stored as its int
        /// value; going through ToDictionary and Values drops the dictionary keys, leaving just the
        /// copied entries.
        /// </summary>
        public TransformationProxy(ILocationSettings locationSettings, ILogger logger)
        {
            logger?.LogInformation("ChefHandler loading TransformationProxy ..");

            // Select valid items to map
            System.Collections.Generic.List<Item> itemSettings =
             locationSettings.Items.Select(kvp => new KeyValuePair<int, Common.Persistence.Settings.Item>(kvp.Key,
                                    new Common.Persistence.Settings.Item
                                    {
                                        Price = kvp.Value.Price,
                                        Description = kvp.Value.Description,
                                        Plu = kvp.Value.Plu,
                                        Id = kvp.Value.Id,
                                    }
                                )).ToDictionary(kvp => kvp.Key, kvp => kvp.Value).Values.ToList();

            // Select valid tenders to map
            System.Collections.Generic.List<Tender> tenderSettings = locationSettings.Tenders.Select(
                kvp => new KeyValuePair<int, Tender>(kvp.Key, new Tender
                {
                    Name = kvp.Value.Name,
                    Id = kvp.Value.Id
                })).ToDictionary(kvp => kvp.Key, kvp => kvp.Value).Values.ToList();

            // Select valid destinations to map
            System.Collections.Generic.List<Destination> destinationSettings = locationSettings.Destinations.Select(
                kvp => new KeyValuePair<int, Common.Persistence.Settings.Destination>(kvp.Key,
                    new()
                    {
                        Name = kvp.Value.Name,
                        Id = kvp.Value.Id
                    })).ToDictionary(kvp => kvp.Key, kvp => kvp.Value).Values.ToList();

            // Select valid discounts to map
            System.Collections.Generic.List<Discount> discountSettings = locationSettings.Discounts.Select(
        kvp => new KeyValuePair<int, Common.Persistence.Settings.Discount>(
            kvp.Key, new Common.Persistence.Settings.Discount
            {
                Name = kvp.Value.Name,
                Granularity = (int)kvp.Value.Granularity,
                Id = kvp.Value.Id
            })).ToDictionary(kvp => kvp.Key, kvp => kvp.Value).Values.ToList();

            logger?.LogInformation("ChefHandler location settings mapped");

            // Argument order matters here: the logger, then items, tenders, destinations and
            // discounts.
            _transformationHandler = new(logger, itemSettings, tenderSettings, destinationSettings, discountSettings);

            logger?.LogInformation("ChefHandler tranformer initialized");
        }

        /// <summary> 
        /// This method is called from order handler - order submitted
        /// to handle external handler which is assigned from the location settings.
        /// </summary>
        /// <param name="extractedData"> 
        /// TO Map object - which needs to be submitted to external system/
        /// </param>
        /// <returns> </returns>
        public TLogHeader TransformData(ETLExtractedData extractedData)
        {
            // ChefHandler treats a null result as nothing to send and reports success without
            // calling the client.
            return _transformationHandler.TransformData(extractedData);
        }
    }
}
