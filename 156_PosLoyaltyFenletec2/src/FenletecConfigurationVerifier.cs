/*
 * Keeps a shared LocationConfigurationTuple filled from the Fenletec2 client's location
 * configuration call, changing that object in place. On first use, marked by a ShortKey of 0, the
 * data is loaded synchronously on the caller's thread, so failures there reach the caller. Once
 * the stored expiration has passed, a refresh is handed to the request queue. The queue runs it on
 * the thread pool and retries it on its timer while it throws. Each successful load moves the
 * expiration forward by the server-supplied update interval.
 */
using Microsoft.Extensions.Logging;
using Pos.Loyalty.Core;
using Pos.Loyalty.Fenletec2.Client;
using Pos.Loyalty.Fenletec2.Entities;
using Pos.State;
using System;
using System.Reflection;

namespace Pos.Loyalty.Fenletec2
{
    public class FenletecConfigurationVerifier : IFenletec2ConfigurationVerifier
    {
        private readonly LocationConfigurationTuple _configuration;
        private readonly IFenletec2Client _fenletec2Client;
        private readonly IFenletecRequestQueue _fenletecRequestQueue;
        private readonly ILogger _log;

        public FenletecConfigurationVerifier(
            LocationConfigurationTuple configuration,
            IFenletec2Client fenletecClient,
            IFenletecRequestQueue fenletecRequestQueue,
            ILogger logger)
        {
            _configuration = configuration;
            _fenletec2Client = fenletecClient;
            _fenletecRequestQueue = fenletecRequestQueue;
            _log = logger;
        }

        public void EnsureConfigurationIsCurrent(Order order)
        {
            _log?.LogInformation($"Beginning Logic of EnsureConfigurationIsCurrent. Current ShortKey: {_configuration.ShortKey} and OrderId: {order.Id}");

            // A ShortKey of 0 is treated as "never loaded".
            if (_configuration.ShortKey == 0)
            {
                _log?.LogInformation($"Retrieve Fenletec Configuration synchronously");

                RetrieveConfigurationData(order);
            }

            // A synchronous load has just moved Expiration ahead by UpdateInterval minutes, so
            // this check normally queues no second refresh in the same call.
            if (DateTime.Now > _configuration.Expiration)
            {
                string customerAccNum;

                // The queue only uses this account text to describe the job in its logs and to
                // look it up in IsRequestJobInQueue. Orders without a customer are labelled
                // "ANONYMOUS_USER" plus their order ids.
                if (string.IsNullOrWhiteSpace(order.CustomerAccountNumber))
                {
                    customerAccNum = $"ANONYMOUS_USER {LoyaltyProviderHelper.GetOrderIds(order)}";
                }
                else
                {
                    customerAccNum = $"{order.CustomerAccountNumber} {LoyaltyProviderHelper.GetOrderIds(order)}";
                }

                _log?.LogInformation($"Sending Fenletec Configuration request to background queue. Current ShortKey: {_configuration.ShortKey} & OrderId: {order.Id}");

                // The request name is the current method's name, "EnsureConfigurationIsCurrent".
                // The lambda captures the order, which is used only for logging inside the
                // refresh.
                this.ProcessRequestThroughQueue(() => RetrieveConfigurationData(order), customerAccNum, MethodBase.GetCurrentMethod().Name);

            }
        }

        private void ProcessRequestThroughQueue(Action requestAction, string accountNumber, string requestName)
        {
            _fenletecRequestQueue.AddRequestJob(requestName, accountNumber, requestAction);
        }

        private void RetrieveConfigurationData(Order order)
        {
            _log?.LogInformation($"Beginning Logic of RetrieveConfigurationData. Current ShortKey: {_configuration.ShortKey} and OrderId: {order.Id}");

            var rs = _fenletec2Client.LocationConfiguration()?.Data;

            // UpdateInterval is read as minutes; "15" sets Expiration to now plus fifteen minutes.
            // A value that double.Parse cannot read throws before any field is changed.
            _configuration.Expiration = DateTime.Now.AddMinutes(double.Parse(rs.UpdateInterval));
            _configuration.Header = string.IsNullOrEmpty(rs.Header) ? null : rs.Header;
            // PrintBarcode goes through an int, so "0" gives false and any other integer gives
            // true.
            _configuration.PrintBarcodes = Convert.ToBoolean(Convert.ToInt32(rs.PrintBarcode));
            // ShortKey is set only after the fields above it have parsed, so a parse failure in
            // those leaves ShortKey as it was.
            _configuration.ShortKey = ulong.Parse(rs.Shortkey);
            // Trailers are cleared and then rebuilt from Trailer1 to Trailer5 in order. Empty
            // slots are skipped, so the list holds only trailers that have text.
            _configuration.Trailers.Clear();

            _log?.LogInformation($"Configuration retrieved. Current ShortKey: {_configuration.ShortKey} and OrderId: {order.Id}");

            Action<string> AddTrailer = (trailer) =>
            {
                if (!string.IsNullOrEmpty(trailer))
                    _configuration.Trailers.Add(trailer);

            };
            AddTrailer(rs.Trailer1);
            AddTrailer(rs.Trailer2);
            AddTrailer(rs.Trailer3);
            AddTrailer(rs.Trailer4);
            AddTrailer(rs.Trailer5);
        }

        private LocalRequestInfo GetLocalInfo(Order order)
        {
            return new LocalRequestInfo(LoyaltyProviderHelper.GetOrderIds(order));
        }
    }
}
