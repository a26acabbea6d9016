/*
 * Abstract Windows POS client that adds payment-side operations: opening the cash drawer,
 * processing audits and printing jobs. It also creates the shared payment helper during
 * pre-application initialization. The payment helpers reach it through the static Instance
 * property to get the ProcessAudit callback and the logger factory.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Pos.Auditing;
using Pos.Clients;
using Pos.Windows;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.Models;
using PosPrintJob = Pos.PrintJob;

namespace Payment.Common
{
    public abstract class OrderingPaymentClient : PosWindowsClient
    {
        /// <summary>
        /// Hides the base Instance; it is null when the running client is not an
        /// OrderingPaymentClient.
        /// </summary>
        public new static OrderingPaymentClient Instance => PosWindowsClient.Instance as OrderingPaymentClient;

        public IPaymentHelper PaymentHelper { get; private set; }

        protected OrderingPaymentClient(Guid id, string name, TerminalType terminalType, IApplicationUtility applicationUtility, IBaseConnectivityModel connectivityViewModel, ILoggerFactory loggerFactory, IClientInterface clientRepository) :
            base(id, name, terminalType, applicationUtility, connectivityViewModel, loggerFactory, clientRepository)
        {
        }

        public abstract bool OpenCashDrawer(string message);

        public abstract void ProcessAudit(Audit audit);

        public abstract void ProcessPrintJobs(IEnumerable<PosPrintJob> jobs, DateTime expirationDate);

        protected override bool PreApplicationInitialization()
        {
            // PaymentHelper stays null until this initialization step runs.
            PaymentHelper = new PaymentHelper(ClientInterface);
            return true;
        }
    }
}
