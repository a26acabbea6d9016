/*
 * Bundles the client interface, logger factory, active main window and settings factory that get
 * passed to the constructor of a dynamically loaded comp card type.
 */
using Syrator.Integration.Settings;
using Microsoft.Extensions.Logging;
using Pos.Windows;
using Pos.Windows.Interfaces;

namespace Pos.CompCard.Core
{
    public class CompCardConstructorParameters
    {
        public IClientInterface ClientInterface { get; set; }

        public ILoggerFactory LoggerFactory { get; set; }

        public PosMainWindow OwnerWindow { get; set; }

        public IIntegrationSettingsFactory IntegrationSettingsFactory { get; set; }
    }
}
