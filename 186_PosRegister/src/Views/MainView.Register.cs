/*
 * The register's side of the main window turns button behaviours into register functions.
 * IsSupportedBehavior and ProcessCommand first check the register's own set of behaviours and pass
 * every other behaviour to the ordering view. Each function starts out as a failure in
 * LastFunctionResult and records success only when it reaches its end, so every early return or
 * caught ClientException leaves a failure behind. The window's Closed event marks the view as
 * disposed and stops the scheduled items that InitializeMainView started. The nested task classes
 * hand tasks the register view itself, so they can call the register's functions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pos.InStoreClientService.Data;
using Pos.Register.Interfaces.Views;
using Pos.Register.Service;
using Pos.Reporting;
using Pos.Settings.Layout.Buttons;
using Pos.Settings.Layout.Buttons.Parameters;
using Pos.State;
using Pos.State.Data;
using Pos.State.TillManagement;
using Pos.State.Validation;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Controls;
using Pos.Windows.Eventing;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces.OrderConfirmationDisplay;
using Pos.Windows.Ordering;
using Pos.Windows.Ordering.Service;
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
        /// <summary>
        /// Only the Closed handler attached in the constructor sets this, so it turns true once the
        /// window has closed and stays true.
        /// </summary>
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
            // The ordering view starts first. The failure handler is attached before Initialize
            // and Enable so that failures raised while they run are already shown.
            base.InitializeMainView();
            ScheduledItemService.ScheduledEventFailed += Client_ScheduledEventFailed;
            // GetService returns null when no IEndOfDayService is registered, and that null is
            // what Initialize then receives.
            ScheduledItemService.Initialize(PosApp.ServiceProvider.GetService<IEndOfDayService>());
            ScheduledItemService.Enable();
            // This is a second Closed handler beside the constructor's, and both run when the
            // window closes.
            Closed += (sender, e) => ScheduledItemService.Terminate();
        }

        /// <summary>
        /// The register's behaviours, each run by the view's function of its name; the ordering
        /// view runs the others.
        /// </summary>
        private static readonly HashSet<ButtonBehavior> RegisterBehaviors = new HashSet<ButtonBehavior>
        {
            ButtonBehavior.AssignCashDrawer, ButtonBehavior.BankDeposit, ButtonBehavior.Calibrate, ButtonBehavior.Checkout, ButtonBehavior.ClockIn,
            ButtonBehavior.ClockOut, ButtonBehavior.CloseStation, ButtonBehavior.CloseTable, ButtonBehavior.CombineOrders,
            ButtonBehavior.EditShifts, ButtonBehavior.EndBreak, ButtonBehavior.Login, ButtonBehavior.Logout,
            ButtonBehavior.MoveParty, ButtonBehavior.Report, ButtonBehavior.ReprintAllCreditDrafts, ButtonBehavior.SetLogin
        };

        protected override bool IsSupportedBehavior(ButtonBehavior behavior)
        {
            // The register's set is checked first; any behaviour it lacks is supported only if the
            // ordering view supports it.
            return RegisterBehaviors.Contains(behavior) || base.IsSupportedBehavior(behavior);
        }

        protected override void ProcessCommand(ButtonBehavior behavior, string parametersText)
        {
            // Only Checkout, Report, ReprintAllCreditDrafts and SetLogin pass the button's
            // parameter text on. The default case sends the ordering view's own behaviours back to
            // it with their text unchanged.
            switch (behavior)
            {
                case ButtonBehavior.AssignCashDrawer: AssignCashDrawer(); break;
                case ButtonBehavior.BankDeposit: BankDeposit(); break;
                case ButtonBehavior.Calibrate: Calibrate(); break;
                case ButtonBehavior.Checkout: Checkout(parametersText); break;
                case ButtonBehavior.ClockIn: ClockIn(); break;
                case ButtonBehavior.ClockOut: ClockOut(); break;
                case ButtonBehavior.CloseStation: CloseStation(); break;
                case ButtonBehavior.CloseTable: CloseTable(); break;
                case ButtonBehavior.CombineOrders: CombineOrders(); break;
                case ButtonBehavior.EditShifts: EditShifts(); break;
                case ButtonBehavior.EndBreak: EndBreak(); break;
                case ButtonBehavior.Login: Login(); break;
                case ButtonBehavior.Logout: Logout(); break;
                case ButtonBehavior.MoveParty: MoveParty(); break;
                case ButtonBehavior.Report: Report(parametersText); break;
                case ButtonBehavior.ReprintAllCreditDrafts: ReprintAllCreditDrafts(parametersText); break;
                case ButtonBehavior.SetLogin: SetLogin(parametersText); break;
                default: base.ProcessCommand(behavior, parametersText); break;
            }
        }

        /// <summary>
        /// Assigns the terminal's unassigned drawer to the logged-in employee with the starting
        /// bank entered on the pad; an employee whose job may not manage cash drawers is refused.
        /// </summary>
        public void AssignCashDrawer()
        {
            // Failure is set first so that the refusal, the missing drawer, a cancelled pad and a
            // client error all leave it in place.
            LastFunctionResult = FunctionResult.Failure;
            var client = PosWindowsClient.ClientInterface;
            // With no employee state or no current job, job is null and the employee is refused
            // just as one without the permission is.
            var job = client.GetEmployeeState(client.CurrentEmployeeId)?.CurrentJob;
            if (job == null || !new StateValidator(client, client).EmployeeHasSecurityLevelType(client.CurrentEmployeeId, job.JobId, SecurityLevelType.ManageCashDrawers))
            {
                PosClientMessageBox.Show(UserMessages.NoPermissionToAssignCashDrawer);
                return;
            }

            // Only the first drawer the terminal can assign is used; when there is none, a message
            // is shown.
            var drawer = TillHelper.GetTerminalAssignableDrawers(client.CurrentTerminalId, client, client).FirstOrDefault();
            if (drawer == null)
            {
                PosClientMessageBox.Show(UserMessages.NoCashDrawersAvailable);
                return;
            }

            var numericPad = new NumericPadModal { Title = Pos.Register.Resources.EditorCaptions.EnterStartingBank };
            // Two decimal places, so the starting bank is entered as an amount in whole cents.
            numericPad.NumericPad.DecimalPrecision = 2;
            // A cancelled pad or text that decimal.TryParse rejects ends the function without a
            // message.
            if (!numericPad.Show() || !decimal.TryParse(numericPad.NumericPad.Value, out var startingBank))
            {
                return;
            }

            try
            {
                client.AssignCashDrawer(client.CurrentEmployeeId, drawer.Id, startingBank, 0, client.CurrentTerminalId);
            }
            catch (ClientException error)
            {
                // A ClientException from the assignment is shown to the employee and the result
                // stays a failure; other exceptions are not caught here.
                PosClientMessageBox.Show(error.Message);
                return;
            }

            LastFunctionResult = FunctionResult.Success;
        }

        /// <summary>
        /// Logs an employee in on this register with what is entered on the pad: a PIN, a
        /// fingerprint or a swiped card, read as an approver's credentials are.
        /// </summary>
        public override void Login()
        {
            LastFunctionResult = FunctionResult.Failure;
            var numericPad = new NumericPadModal { AllowFingerprint = true, AllowMsr = true, Title = Pos.Windows.Ordering.Resources.EditorCaptions.LogInOrOut };
            // Zero decimal places with password masking: the PIN is typed as hidden whole digits.
            numericPad.NumericPad.DecimalPrecision = 0;
            numericPad.NumericPad.IsPassword = true;
            if (!numericPad.Show())
            {
                return;
            }

            var client = PosWindowsClient.ClientInterface;
            var pin = numericPad.NumericPad.Value;
            var fingerprint = numericPad.Sample;
            Func<LoginResult> login;
            // The order sets the precedence: a PIN wins over a fingerprint, and a fingerprint wins
            // over a swiped card. For example, a pad holding both a PIN and a swipe logs in by
            // PIN.
            if (!string.IsNullOrEmpty(pin))
            {
                login = () => client.Login(LoginType.Pin, pin, false);
            }
            else if (!fingerprint.IsNullOrEmpty())
            {
                login = () => client.Login(LoginType.Fingerprint, fingerprint, false);
            }
            else if (!string.IsNullOrEmpty(numericPad.Track1Data) || !string.IsNullOrEmpty(numericPad.Track2Data))
            {
                string cardNumber, name, expirationDate;
                // Track 1 is parsed when present, otherwise Track 2. The name and expiry date are
                // discarded, and only the card number is used to log in.
                if (!(!string.IsNullOrEmpty(numericPad.Track1Data) ? Employee.ParseTrack1Data(numericPad.Track1Data, out cardNumber, out name, out expirationDate)
                                                                   : Employee.ParseTrack2Data(numericPad.Track2Data, out cardNumber, out expirationDate)))
                {
                    PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.InvalidCard);
                    return;
                }

                // The lambda captures cardNumber, which the parse has just set, so the deferred
                // call sends that number.
                login = () => client.Login(LoginType.Card, cardNumber, false);
            }
            else
            {
                // Nothing was entered, so the function returns silently and the result stays a
                // failure.
                return;
            }

            try
            {
                // The chosen login runs only here, inside the try, so a ClientException from any
                // of the three kinds is caught the same way.
                var result = login();
                if (result.Status != LoginStatus.Success)
                {
                    // A status other than success becomes a message through
                    // SecurityService.GetLoginError, which is also given the terminal that reports
                    // the duplicate.
                    PosClientMessageBox.Show(SecurityService.GetLoginError(result.Status, result.DuplicateTerminalId));
                    return;
                }
            }
            catch (ClientException error)
            {
                PosClientMessageBox.Show(error.Message);
                return;
            }

            LastFunctionResult = FunctionResult.Success;
        }

        /// <summary>
        /// Logs the current employee out of this register.
        /// </summary>
        public override void Logout()
        {
            // LastFunctionResult is set only after the attempt: a failure on a ClientException, a
            // success otherwise.
            var client = PosWindowsClient.ClientInterface;
            try
            {
                client.LogoutUser(client.CurrentEmployeeId);
            }
            catch (ClientException error)
            {
                PosClientMessageBox.Show(error.Message);
                LastFunctionResult = FunctionResult.Failure;
                return;
            }

            LastFunctionResult = FunctionResult.Success;
        }

        public override void Report(ReportType reportType)
        {
            // The report is started through RunReportInBackground rather than run inline in this
            // call.
            RunReportInBackground(reportType);
        }

        /// <summary>
        /// A report button's parameters name its report type.
        /// </summary>
        public override void Report(string parametersText)
        {
            // When VerifyScriptParameters rejects the text, no report is run.
            if (!VerifyScriptParameters(parametersText)) return;

            // Enum.Parse takes a ReportType member name, matched with case, or a numeric text. Any
            // other text throws an ArgumentException, which is not caught here.
            Report((ReportType)Enum.Parse(typeof(ReportType), parametersText));
        }

        public override void SetLogin(SetLoginType type)
        {
            // GetService gives null when the credential service is not registered, and the task is
            // then built with that null.
            var writeEmployeeCredentialService = PosApp.ServiceProvider.GetService<IWriteEmployeeCredentialService>();
            new SetLoginTypeTask(this, type, writeEmployeeCredentialService, LoggerFactory.CreateLogger<SetLoginTypeTask>()).Execute();
        }

        /// <summary>
        /// Tells the permission-override tracking which button the following permission prompts
        /// belong to.
        /// </summary>
        private void CaptureOverridingPermissionButtonArgs(string buttonLabel, ButtonBehavior buttonBehavior)
        {
            // With no notifier registered, the null-conditional call does nothing and no button is
            // captured.
            var trackingEventNotifier = PosApp.ServiceProvider.GetService<IPermissionOverrideTrackingEventNotifier>();
            trackingEventNotifier?.CaptureButtonArguments(buttonLabel, buttonBehavior);
        }

        /// <summary>
        /// Lets the employee pick one of the tills; false when the choice is cancelled.
        /// </summary>
        private bool TryPromptForTill(List<Till> tills, out Till till)
        {
            // Each button shows the till's displayable number and carries the Till itself as its
            // item.
            var dialog = new ButtonChooserDlg(UserMessages.SelectTill, tills.Select(t => new ButtonChoice(TillHelper.GetDisplayableTillNumber(t.Number), t)));
            // A cancelled dialog, or a selected item that is not a Till, leaves till null, so the
            // method returns false.
            till = dialog.Show() ? dialog.SelectedItem as Till : null;
            return till != null;
        }

        /// <summary>
        /// A task of the register's main window.
        /// </summary>
        protected class MainViewTask : OrderingMainViewTask
        {
            /// <summary>
            /// This is typed as MainView, so register tasks reach the register's functions without
            /// a cast.
            /// </summary>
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
                // Only the login type and the credential service are stored here; the task's
                // remaining state is filled in as it runs.
                _type = type;
                _writeEmployeeCredentialService = writeEmployeeCredentialService;
            }
        }
    }
}
