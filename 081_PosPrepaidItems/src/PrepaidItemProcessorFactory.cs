/*
 * Builds InComm processors for a location. The real processor reads InCommPrepaidItemOptions from
 * the location's prepaid-item settings to configure an InCommServiceClient, while the fake one
 * uses InCommServiceClientFake. Both come back wrapped in PrepaidItemProcessorDecorator.
 */
using Pos.PrepaidItems.InComm;
using Pos.Settings;

namespace Pos.PrepaidItems
{
    public static class PrepaidItemProcessorFactory
    {
        #region Public Methods

        public static IPrepaidItemProcessor CreateInCommPrepaidItemProcessor(string url, ILocationSettings settings, int terminalId)
        {
            // A direct cast, so settings whose ProcessorOptions is of another type throw
            // InvalidCastException here.
            var options = (InCommPrepaidItemOptions)settings.Options.PrepaidItem.ProcessorOptions;
            var client = new InCommServiceClient(
                url,
                options.AccessId,
                options.PrivateAccessKey,
                options.RetailerName,
                options.StoreId,
                GetInCommTerminalId(terminalId, options.StoreId));
            var processor = new InCommPrepaidItemProcessor(client, settings);
            return new PrepaidItemProcessorDecorator(processor);
        }

        public static IPrepaidItemProcessor CreateInCommPrepaidItemProcessorFake(ILocationSettings settings)
        {
            var client = new InCommServiceClientFake();
            var processor = new InCommPrepaidItemProcessor(client, settings);
            return new PrepaidItemProcessorDecorator(processor);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Appends the terminal number, zero-padded to at least three digits, to the store id. For
        /// example, store "1234" with terminal 7 gives "1234007", and terminal 1000 gives
        /// "12341000".
        /// </summary>
        private static string GetInCommTerminalId(int terminalId, string locationId)
        {
            return locationId + terminalId.ToString("000");
        }

        #endregion Private Methods
    }
}
