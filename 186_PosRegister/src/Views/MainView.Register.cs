using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pos.Register.Interfaces.Views;
using Pos.Register.Service;
using Pos.Reporting;
using Pos.Settings.Layout.Buttons;
using Pos.Settings.Layout.Buttons.Parameters;
using Pos.State;
using Pos.State.TillManagement;
using Pos.Windows;
using Pos.Windows.Controls;
using Pos.Windows.Eventing;
using Pos.Windows.Interfaces.OrderConfirmationDisplay;
using Pos.Windows.Ordering;
using Pos.Windows.Service;
using UserMessages = Pos.Register.Resources.UserMessages;

namespace Pos.Register.Views
{
    /// <summary>
    /// The register's main window: the ordering view with the register's functions (clock in and
    /// out, checkout, reports, login types, ...), which the button behaviours reach through the
    /// ordering view's virtual functions.
    /// </summary>
    public partial class MainView : OrderingMainView, IMainView
    {
        public bool IsDisposed { get; private set; }

        public IOrderConfirmationDisplayConfigurationViewModel OrderConfirmationDisplayConfigurationViewModel { get; set; }

        public MainView()
        {
            Closed += (sender, e) => IsDisposed = true;
        }

        /// <summary>
        /// The ordering view's start, then the register's scheduled items (end of day among them),
        /// whose failures the register shows; they stop with the window.
        /// </summary>
        public override void InitializeMainView()
        {
            base.InitializeMainView();
            ScheduledItemService.ScheduledEventFailed += Client_ScheduledEventFailed;
            ScheduledItemService.Initialize(PosApp.ServiceProvider.GetService<IEndOfDayService>());
            ScheduledItemService.Enable();
            Closed += (sender, e) => ScheduledItemService.Terminate();
        }

        public override void Report(ReportType reportType)
        {
            RunReportInBackground(reportType);
        }

        public override void SetLogin(SetLoginType type)
        {
            var writeEmployeeCredentialService = PosApp.ServiceProvider.GetService<IWriteEmployeeCredentialService>();
            new SetLoginTypeTask(this, type, writeEmployeeCredentialService, LoggerFactory.CreateLogger<SetLoginTypeTask>()).Execute();
        }

        /// <summary>
        /// Tells the permission-override tracking which button the following permission prompts
        /// belong to.
        /// </summary>
        private void CaptureOverridingPermissionButtonArgs(string buttonLabel, ButtonBehavior buttonBehavior)
        {
            var trackingEventNotifier = PosApp.ServiceProvider.GetService<IPermissionOverrideTrackingEventNotifier>();
            trackingEventNotifier?.CaptureButtonArguments(buttonLabel, buttonBehavior);
        }

        /// <summary>
        /// Lets the employee pick one of the tills; false when the choice is cancelled.
        /// </summary>
        private bool TryPromptForTill(List<Till> tills, out Till till)
        {
            var dialog = new ButtonChooserDlg(UserMessages.SelectTill, tills.Select(t => new ButtonChoice(TillHelper.GetDisplayableTillNumber(t.Number), t)));
            till = dialog.Show() ? dialog.SelectedItem as Till : null;
            return till != null;
        }

        /// <summary>
        /// A task of the register's main window.
        /// </summary>
        protected class MainViewTask : OrderingMainViewTask
        {
            protected MainView View { get; }

            protected MainViewTask(MainView view, ILogger logger)
                : base(view, logger)
            {
                View = view;
            }
        }

        protected partial class SetLoginTypeTask
        {
            private readonly IWriteEmployeeCredentialService _writeEmployeeCredentialService;
            private SetLoginType _type;
            private Employee _employee;

            public SetLoginTypeTask(MainView view, SetLoginType type, IWriteEmployeeCredentialService writeEmployeeCredentialService, ILogger logger)
                : base(view, logger)
            {
                _type = type;
                _writeEmployeeCredentialService = writeEmployeeCredentialService;
            }
        }
    }
}
