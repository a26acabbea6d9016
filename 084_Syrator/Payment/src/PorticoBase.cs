using System;
using System.ServiceModel;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Syrator.Credit;
using Syrator.Payment.Heartland.HeartlandWebService;

namespace Syrator.Payment.Heartland
{
    /// <summary>
    /// What the Heartland processors share: the Portico request header with the merchant's
    /// credentials, and the call to the Portico gateway.
    /// </summary>
    public abstract class PorticoBase
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);

        protected PorticoBase(ILogger logger)
        {
            Logger = logger ?? NullLogger.Instance;
        }

        protected ILogger Logger { get; }

        /// <summary>
        /// A request whose header carries the e-commerce credentials for an e-commerce account and
        /// the card-present ones otherwise; the caller adds the transaction.
        /// </summary>
        protected PosRequest GetPosRequest(MerchantAccountType merchantAccountType, HeartlandConnectionProperties connectionProperties)
        {
            var eCommerce = merchantAccountType == MerchantAccountType.ECommerce;
            return new PosRequest
            {
                Ver10 = new PosRequestVer10
                {
                    Header = new PosRequestVer10Header
                    {
                        LicenseId = eCommerce ? connectionProperties.ECommerceLicenseId : connectionProperties.LicenseId,
                        SiteId = eCommerce ? connectionProperties.ECommerceSiteId : connectionProperties.SiteId,
                        DeviceId = eCommerce ? connectionProperties.ECommerceDeviceId : connectionProperties.DeviceId,
                        UserName = eCommerce ? connectionProperties.ECommerceUsername : connectionProperties.Username,
                        Password = eCommerce ? connectionProperties.ECommercePassword : connectionProperties.Password
                    }
                }
            };
        }

        /// <summary>
        /// Sends the request to the first address that can be reached. Only an address that could
        /// not be reached moves on to the next, since nothing was sent there; any other failure
        /// (a timeout, a fault) goes to the caller.
        /// </summary>
        protected PosResponse MakeRequest(HeartlandConnectionProperties connectionProperties, PosRequest request)
        {
            EndpointNotFoundException unreachable = null;
            foreach (var address in connectionProperties.Addresses)
            {
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.Transport)
                {
                    OpenTimeout = Timeout,
                    SendTimeout = Timeout,
                    ReceiveTimeout = Timeout
                };
                var client = new PosGatewayInterfaceClient(binding, new EndpointAddress(address));
                try
                {
                    return client.DoTransaction(request);
                }
                catch (EndpointNotFoundException e)
                {
                    Logger.LogWarning(e, "Portico gateway {address} not reached", address);
                    unreachable = e;
                }
                finally
                {
                    client.Abort();
                }
            }

            throw unreachable ?? new EndpointNotFoundException("No Portico gateway address is set");
        }
    }
}
