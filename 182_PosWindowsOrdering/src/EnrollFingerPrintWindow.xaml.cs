/*
 * A dialog that enrolls an employee's fingerprint. It subscribes to the fingerprint reader when it
 * is built, then moves each read onto the dispatcher. There each sample is checked against
 * fingerprints already assigned to other employees and passed to an enroller until no more reads
 * are needed. When enrollment completes, the template is saved to the employee's local credential
 * and queued in an outbox for the in-store service, and the dialog result becomes true. Employee
 * must be set before enrollment completes, and ConsentDate is stored with the fingerprint data.
 */
using System;
using System.Windows;
using Syrator.FeatureFlags.Abstractions;
using Syrator.Hardware;
using Syrator.Services;
using Syrator.Windows;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm;
using Pos.InStoreClientService.Message;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.Enums;
using Pos.Settings;
using Pos.State;
using Pos.State.Data;
using Pos.Windows;
using Pos.Windows.Exceptions;
using Pos.Windows.Ordering.Resources;
using UserMessages = Pos.Windows.Ordering.Resources.UserMessages;

namespace Pos.Windows.Ordering
{
    /// <summary>
    /// Interaction logic for XAML file.
    /// </summary>
    public partial class EnrollFingerPrintWindow : PosBaseWindow
    {
        /// <summary>
        /// Gets or sets a value for the opt-in consent date.
        /// </summary>
        public DateTime? ConsentDate { get; set; }

        /// <summary>
        /// Gets or sets the employee.
        /// </summary>
        public Employee Employee { get; set; }

        /// <summary>
        /// Collects accepted samples. ReadsNeeded counts down as samples are accepted, and
        /// GetTemplate is read once the count reaches zero.
        /// </summary>
        private FinerprintEnroller _enroller;
        /// <summary>
        /// Set from the moment a read is queued until its processing finishes, so only one sample
        /// is handled at a time.
        /// </summary>
        private bool _processingFingerprint;
        private readonly IFeatureFlagValueService _featureFlagValueService;
        private readonly ILocationSettings _locationSettings;
        private readonly ILogger<EnrollFingerPrintWindow> _logger;
        private readonly IIsfsOutboxRepository _isfsOutboxRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="EnrollFingerPrintWindow"/> class.
        /// </summary>
        public EnrollFingerPrintWindow()
        {
            InitializeComponent();
            _enroller = new FinerprintEnroller();
            // Subscribing here means reads arrive as soon as the window exists. The OK, cancel and
            // successful-enrollment paths each unsubscribe.
            Hardware.Devices.DeviceManager.SubscribeFingerprintReader(OnReadFingerPrint);
            Loaded += (sender, e) =>
            {
                if (Owner != null)
                {
                    Title = Owner.Title;
                }
            };

            // All dependencies are resolved from the global service provider, not injected.
            _featureFlagValueService = Syrator.Services.ServiceProvider.Instance.GetService<IFeatureFlagValueService>();
            _locationSettings = Syrator.Services.ServiceProvider.Instance.GetService<ILocationSettings>();
            _logger = Syrator.Services.ServiceProvider.Instance.GetService<ILoggerFactory>().CreateLogger<EnrollFingerPrintWindow>();
            _isfsOutboxRepository = Syrator.Services.ServiceProvider.Instance.GetService<IIsfsOutboxRepository>();

            // The window takes the owner's current size and window state so it covers the owner.
            // The Loaded handler copies the owner's title later.
            Owner = WindowHelper.ActiveWindow<PosBaseWindow>();
            if (Owner != null)
            {
                Width = Owner.ActualWidth;
                Height = Owner.ActualHeight;
                WindowState = Owner.WindowState;
            }
        }

        /// <summary>
        /// This method is called when ok is clicked.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The routed event arguements.</param>
        private void OnOKClick(object sender, RoutedEventArgs e)
        {
            Hardware.Devices.DeviceManager.UnsubscribeFingerprintReader();
            this.DialogResult = true;
        }

        /// <summary>
        /// This method is to be invoked when fingerprint data has been read.
        /// </summary>
        /// <param name="data">The fingerprint data that was read.</param>
        internal void OnReadFingerPrint(IFingerprintData data)
        {
            // A read that arrives while another is pending is dropped, not queued.
            if (_processingFingerprint)
            {
                return;
            }

            _processingFingerprint = true;
            // Processing is queued on the UI dispatcher because it changes text and shows message
            // boxes. The flag is cleared in ProcessFingerPrint's finally block.
            Pos.Common.Mvvm.Dispatcher.DispatcherService.BeginInvoke(new Action<byte[]>(ProcessFingerPrint), data.Sample);
        }

        public delegate void ProcessFingerDelegate();

        private void ProcessFingerPrint(byte[] sample)
        {
            try
            {
                var client = PosWindowsClient.ClientInterface;

                // If the fingerprint already belongs to a different employee, the sample is not
                // passed to the enroller.
                var employee = OrderingClient.Instance.GetEmployeeByFingerprint(sample);
                if (employee != null && employee.Id != this.Employee.Id)
                {
                    PosClientMessageBox.Show(string.Format(UserMessages.FingerprintAlreadyAssigned, employee.DisplayName));
                }
                else if (!_enroller.ProcessSample(sample))
                {
                    PosClientMessageBox.Show(UserMessages.FingerprintEnrollmentFailed);
                }

                // This check runs after either branch above. For example, with two reads
                // remaining, the prompt shows "2 " followed by the MoreScansNeeded text.
                if (_enroller.ReadsNeeded == 0)
                {
                    //Update fingerprint via ISFS
                    ChangeFingerprintViaIsfs();
                }
                else
                {
                    SetPromptText(_enroller.ReadsNeeded + " " + UserMessages.MoreScansNeeded);
                }
            }
            finally
            {
                _processingFingerprint = false;
            }
        }

        public void SetActionText(string text)
        {
            _action.Text = text;
        }

        public void SetPromptText(string text)
        {
            _FingerPrintTextBox.Text = text;
        }

        /// <summary>
        /// Stores the enrolled fingerprint locally and queues it for the in-store service.
        /// </summary>
        private void ChangeFingerprintViaIsfs()
        {
            // The same message is shown for both failure paths below.
            var failException = "Failed to update fingerprint.";

            try
            {
                var employeeId = Employee.Id;
                var fingerprint = _enroller.GetTemplate();
                // The request carries the template as base64, while the local employee record
                // keeps the raw bytes.
                var fpData = Convert.ToBase64String(fingerprint);

                try
                {
                    // The employee record is looked up in the location settings by the enrolled
                    // employee's id.
                    _locationSettings.Employees.TryGetValue(employeeId, out var employee);
                    employee.FingerprintData = new FingerprintData(fingerprint, ConsentDate);

                    //store to local database
                    PosWindowsClient.ClientInterface.SetEmployeeCredential(employee);

                    _logger.LogInformation("Storing fingerprint data for employee id '{employeeId}' to outbox. Will attempt to send to Isfs later.", employeeId);

                    var request = new UpdateEmployeeFingerprintRequest(ConsentDate, employeeId, fpData);
                    // The request is stored under the employee id and command type so it can be
                    // sent to the in-store service later.
                    _isfsOutboxRepository.InsertOutboxMessage(employeeId, IsfsOutboxCommandType.EmployeeFingerprint, request);
                }
                catch (ClientException)
                {
                    // Returns before the success message, so the dialog stays open and the reader
                    // stays subscribed.
                    PosClientMessageBox.Show(failException);
                    return;
                }

                // Success is reported only after both the local save and the outbox insert
                // complete. Setting DialogResult closes a window shown with ShowDialog.
                PosClientMessageBox.Show(UserMessages.FingerprintEnrollmentSuccessful);
                DialogResult = true;
                Hardware.Devices.DeviceManager.UnsubscribeFingerprintReader();
            }
            catch (Exception)
            {
                // Any other failure, including one from GetTemplate, shows the same message and
                // leaves the window open.
                PosClientMessageBox.Show(failException);
            }
        }

        /// <summary>
        /// Stores the enrolled fingerprint as the employee's login.
        /// </summary>
        private void ChangeFingerprintDataViaSetLoginEvent()
        {
            try
            {
                // Saves the template as a fingerprint login with the consent date. On a
                // ClientException only the message is shown, and the reader stays subscribed.
                PosWindowsClient.ClientInterface.SetLogin(Employee.Id, LoginType.Fingerprint, _enroller.GetTemplate(), ConsentDate);
                Hardware.Devices.DeviceManager.UnsubscribeFingerprintReader();
                PosClientMessageBox.Show(UserMessages.FingerprintEnrollmentSuccessful);
                DialogResult = true;
            }
            catch (ClientException loginException)
            {
                PosClientMessageBox.Show(loginException.Message);
            }
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            // Cancel only releases the reader, so it stops sending reads to this window.
            Hardware.Devices.DeviceManager.UnsubscribeFingerprintReader();
        }
    }
}
