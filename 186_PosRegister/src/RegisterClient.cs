using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Extensions.Logging;
using Pos.Auditing;
using Pos.Clients;
using Pos.Hardware.Devices;
using Pos.Register.Interfaces;
using Pos.Register.Service;
using Pos.Windows;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.Models;
using Pos.Windows.Ordering;
using Pos.Windows.Service;
using Syrator.Hardware;

namespace Pos.Register
{
    /// <summary>
    /// The register's client: the OrderingClient of a register terminal. Its print jobs go to the
    /// register's print queue, its audits to the service host, and it opens the terminal's cash
    /// drawers. Its settings are Register.cfg.
    /// </summary>
    public class RegisterClient : OrderingClient, IRegisterClient
    {
        public RegisterClient(Guid id, string name, IApplicationUtility applicationUtility, IBaseConnectivityModel connectivityViewModel, ILoggerFactory loggerFactory, IClientInterface clientInterface)
            : base(id, name, TerminalType.Register, applicationUtility, connectivityViewModel, loggerFactory, clientInterface)
        {
            // The terminal's state prints the chits of the items it sends or voids.
            ((Pos.State.DataSet)clientInterface).PrintHost = Printing.PrintController.Instance;
        }

        /// <summary>
        /// Null when the running client is not a RegisterClient.
        /// </summary>
        public new static RegisterClient Instance => PosWindowsClient.Instance as RegisterClient;

        /// <summary>
        /// A register whose Register.cfg has a Hosting section hosts the in-store service itself.
        /// </summary>
        public bool IsHosting => Settings.Hosting != null;

        public new RegisterClientSettings Settings => (RegisterClientSettings)base.Settings;

        /// <summary>
        /// A changeset published to this location through its publish request (not from the data server).
        /// </summary>
        public void HandleChangesetPublish(Pos.Settings.Changes.Changeset changeset)
        {
            OnChangesetPublished(changeset, true);
        }

        /// <summary>
        /// The employee whose enrolled fingerprint matches the scanned one, or null.
        /// </summary>
        public override Employee GetEmployeeByFingerprint(byte[] fingerprint)
        {
            var verifier = new FingerprintVerifier();
            return ClientInterface.Settings.Employees.Values.FirstOrDefault(i =>
                !i.IsDeleted && i.FingerprintData?.Data != null && verifier.Verify(fingerprint, i.FingerprintData.Data));
        }

        /// <summary>
        /// Opens the drawer of the current employee's till on this terminal; false when the till has
        /// no drawer or the drawer did not open.
        /// </summary>
        public override bool OpenCashDrawer(string message)
        {
            var till = ClientInterface.GetCurrentEmployeeTill();
            var cashDrawer = till == null || !till.IsAssignedToCashDrawer ? null : ClientInterface.CashDrawers.GetById(till.CashDrawerId);
            return cashDrawer != null && OpenDrawer(cashDrawer.DrawerNumber, message);
        }

        /// <summary>
        /// Opens one of this terminal's cash drawers, showing the close-drawer message over the main
        /// window for a compulsory drawer.
        /// </summary>
        public bool OpenDrawer(byte drawerNumber, string message)
        {
            return DrawerManager.OpenDrawer(Application.Current?.MainWindow as PosMainWindow, drawerNumber, message);
        }

        /// <summary>
        /// The register's connection to the service host; the services it hands its proxy are
        /// resolved when asked for, once the start has registered them.
        /// </summary>
        protected override Syrator.Foundation.Clients.ClientConnection CreateConnection(Syrator.Foundation.ConnectionSettings settings, Guid groupId)
        {
            var services = Syrator.Services.ServiceProvider.Instance;
            return new Connectivity.RegisterClientConnection(GetLoggerFactory(), settings, false, groupId, this,
                () => services.ResolveInstance<ITerminalStatusService>(),
                () => services.ResolveInstance<Syrator.FeatureFlags.Abstractions.IFeatureFlagValueService>(),
                () => services.ResolveInstance<Pos.Windows.Connectivity.IConnectionManager>(),
                () => services.ResolveInstance<IInStoreFrontendServiceFactory>()?.CreateService(),
                () => services.ResolveInstance<ITerminalRoleAssignmentService>(),
                () => services.ResolveInstance<IHeartbeatService>(),
                () => new Pos.Windows.Utilities.InterprocessCommunicator(LoggerFactory.CreateLogger<Pos.Windows.Utilities.InterprocessCommunicator>()),
                ClientInstanceId);
        }

        protected override Syrator.Foundation.Settings LoadSettings()
        {
            return ConfigurationsProvider<RegisterClientSettings>.Instance.Load();
        }

        public override void ProcessAudit(Audit audit)
        {
            ClientInterface.AddAudits(new List<Audit> { audit });
        }

        protected internal override void ProcessPrintJob(PrintJob job, DateTime expirationDate)
        {
            PrintingService.AddJob(job, expirationDate);
        }

        public override void ProcessPrintJobs(IEnumerable<PrintJob> jobs, DateTime expirationDate)
        {
            foreach (var job in jobs)
            {
                PrintingService.AddJob(job, expirationDate);
            }
        }
    }
}
