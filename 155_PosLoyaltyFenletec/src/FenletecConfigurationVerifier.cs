/*
 * Keeps a location configuration current before loyalty work on an order. When no short key is
 * loaded yet (zero), it fetches the configuration synchronously, so the caller waits for it. When
 * the stored expiration has passed, it queues the same fetch as a background job instead, labelled
 * by customer account or an anonymous marker plus the order ids. Each fetch overwrites the
 * expiration, header, barcode flag, short key and trailer list in place on the configuration
 * object. A synchronous fetch sets a new expiration, so with a positive update interval the expiry
 * check that follows is false.
 */
using System;
using Microsoft.Extensions.Logging;
using Pos.Loyalty.Fenletec.Client;
using Pos.Loyalty.Fenletec.Entity;
using Pos.State;
using System.Reflection;
using Pos.Loyalty.Core;

namespace Pos.Loyalty.Fenletec
{
    public class FenletecConfigurationVerifier : IFenletecConfigurationVerifier
    {
        private readonly LocationConfigurationTuple _configuration;
        private readonly IFenletecClient _fenletecClient;
        private readonly IFenletecRequestQueue _fenletecRequestQueue;
        private readonly ILogger _log;

        public FenletecConfigurationVerifier(LocationConfigurationTuple configuration, IFenletecClient fenletecClient, IFenletecRequestQueue fenletecRequestQueue, ILogger logger)
        {
            _configuration   = configuration;
            _fenletecClient    = fenletecClient;
            _fenletecRequestQueue  = fenletecRequestQueue;
            _log             = logger;
        }

        public void EnsureConfigurationIsCurrent(Order order)
        {
            _log?.LogInformation($"Beginning Logic of {nameof(EnsureConfigurationIsCurrent)}. Current ShortKey: {_configuration.ShortKey} and OrderId: {order.Id}");
            // A zero short key means no configuration has been loaded yet, so the fetch runs
            // inline before the order continues.
            if (_configuration.ShortKey == 0)
            {
                {
                    _log?.LogInformation($"Retrieve Fenletec Configuration synchronously");
                }
                RetrieveConfigurationData(order);
            }
            if (DateTime.Now > _configuration.Expiration)
            {
                string accountNumber;

                // Without an account number the label becomes "ANONYMOUS_USER " followed by the
                // order ids; otherwise it is the account number, a space, then the order ids.
                if (string.IsNullOrWhiteSpace(order.CustomerAccountNumber))
                    accountNumber = "ANONYMOUS_USER " + LoyaltyProviderHelper.GetOrderIds(order);
                else 
                    accountNumber = order.CustomerAccountNumber + " " + LoyaltyProviderHelper.GetOrderIds(order);

                {
                    _log?.LogInformation($"Sending Fenletec Configuration request to background queue. Current ShortKey: {_configuration.ShortKey} & OrderId: {order.Id}");
                }
                // The request name is the enclosing method's name, "EnsureConfigurationIsCurrent".
                // The lambda captures the order, so the queued job fetches later using that
                // order's ids.
                ProcessRequestThroughQueue(() => RetrieveConfigurationData(order), accountNumber, MethodBase.GetCurrentMethod().Name);
            }
        }
        private void ProcessRequestThroughQueue(Action requestAction, string accountNumber, string requestName)
        {
            _fenletecRequestQueue.AddRequestJob(requestName, accountNumber, requestAction);
        }

        private void RetrieveConfigurationData(Order order)
        {
            _log?.LogInformation($"Beginning Logic of {nameof(RetrieveConfigurationData)}. Current ShortKey: { _configuration.ShortKey} and OrderId: {order.Id}");
            var response = _fenletecClient.GetLocationConfiguration(GetLocalInfo(order));

            // For example, an update interval of 15 at 10:00 gives an expiration of 10:15.
            _configuration.Expiration   = DateTime.Now.AddMinutes(response.UpdateInterval);
            _configuration.Header       = string.IsNullOrEmpty(response.Header) ? null : response.Header;
            // The value is converted to an integer first, so 0 becomes false and any nonzero value
            // becomes true.
            _configuration.PrintBarcodes= Convert.ToBoolean(Convert.ToInt32(response.PrintBarcodes));
            _configuration.ShortKey     = response.ShortKey;

            // The list is cleared first so trailers from an earlier fetch don't remain. Empty
            // trailers are skipped, so the list keeps the order of up to five entries.
            _configuration.Trailers.Clear();
            _log?.LogInformation($"Configuration retrieved. Current ShortKey: { _configuration.ShortKey} and OrderId: {order.Id}");
            Action<string> tryAddTrailer = (trailer) =>
            {
                if (!string.IsNullOrEmpty(trailer))
                    _configuration.Trailers.Add(trailer);
            };
            
            tryAddTrailer(response.Trailer1);
            tryAddTrailer(response.Trailer2);
            tryAddTrailer(response.Trailer3);
            tryAddTrailer(response.Trailer4);
            tryAddTrailer(response.Trailer5);
        }



        /// <summary>
        /// The request carries only the order ids.
        /// </summary>
        private LocalRequestInfo GetLocalInfo(Order order)
        {
            return new LocalRequestInfo(LoyaltyProviderHelper.GetOrderIds(order));
        }
    }
}
