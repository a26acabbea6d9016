using System;
using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.Kitchen.Interfaces;
using Pos.Windows;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.Models;

namespace Pos.Kitchen
{
    /// <summary>
    /// The kitchen display's client: a POS terminal client of the kitchen type whose settings are
    /// Kitchen.cfg.
    /// </summary>
    public class KitchenClient : PosWindowsClient, IKitchenClient
    {
        public KitchenClient(Guid id, string name, IApplicationUtility applicationUtility, IBaseConnectivityModel connectivityViewModel, ILoggerFactory loggerFactory, IClientInterface clientInterface)
            : base(id, name, TerminalType.Kitchen, applicationUtility, connectivityViewModel, loggerFactory, clientInterface)
        {
        }

        /// <summary>
        /// Null when the running client is not the kitchen's.
        /// </summary>
        public new static KitchenClient Instance => PosWindowsClient.Instance as KitchenClient;

        public new KitchenClientSettings Settings => (KitchenClientSettings)base.Settings;

        protected override Syrator.Foundation.Settings LoadSettings()
        {
            return ConfigurationsProvider<KitchenClientSettings>.Instance.Load();
        }
    }
}
