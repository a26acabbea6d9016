using Syrator.Integration.Settings;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Pos.Windows;
using Pos.Windows.Common;

namespace Pos.Loyalty.Core
{
    /// <summary>
    /// What ExternalLoyaltyProviderFactory hands to a loyalty plug-in's constructor.
    /// LoyaltyProviderBase checks that every property is set.
    /// </summary>
    public class LoyaltyConstructorParameters
    {
        public IClientInterface ClientInterface { get; set; }

        public ILoggerFactory LoggerFactory { get; set; }

        public IOrderingFunctionHelper OrderingFunctionHelper { get; set; }

        public PosMainWindow OwnerWindow { get; set; }

        public IOrderingPrintService OrderingPrintService { get; set; }

        public IIntegrationSettingsFactory IntegrationSettingsFactory { get; set; }
    }
}
