/*
 * Shows a clock-in dialog that lists the current employee's non-deleted jobs sorted by name and
 * keeps a running date and time on screen. The constructor builds the job list and sizes the
 * window to the active owner window. OnLoaded starts a one-second timer that refreshes the clock,
 * and OnClosed stops it. On confirmation the chosen job's Id is stored and the dialog closes with
 * a true result. Clock-in is refused when the job does not allow the employee's current login
 * type, unless the employee overrides job login options.
 */
using Syrator.Windows;

using Pos.InStoreClientService.Utilities;
using Pos.Register.Resources;
using Pos.Reporting;
using Pos.Settings;
using Pos.Windows;
using Pos.Windows.Exceptions;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace Pos.Register
{
    public partial class ClockInWindow : PosBaseWindow
    {
        /// <summary>
        /// Fires once per second to refresh the clock text. It is started in OnLoaded and stopped
        /// in OnClosed so it stops firing once the window has closed.
        /// </summary>
        private DispatcherTimer m_timer;

        /// <summary>
        /// Stays -1 until OnClockInClick stores a job Id, which happens only on the path that also
        /// sets DialogResult to true.
        /// </summary>
        public int SelectedJobID { get; set; }

        private ClientInterface ClientInterface => PosWindowsClient.ClientInterface;

        public ClockInWindow()
        {
            this.InitializeComponent();

            this.Loaded += this.OnLoaded;
            this.Closed += this.OnClosed;

            this.SelectedJobID = -1;

            this.m_timer = new DispatcherTimer();
            this.m_timer.Tick += this.OnTimerTick;
            this.m_timer.Interval = TimeSpan.FromMilliseconds(1000);

            // Build the list of jobs available to the current employee.
            List<Job> jobs = this.ClientInterface.CurrentEmployee.Jobs
                .Select(i => this.ClientInterface.Settings.Jobs.GetById(i.JobId))
                .Where(i => i.IsDeleted == false)
                .OrderBy(i => i.Name).ToList();

            // Each entry in the employee's jobs is resolved to its settings Job by JobId before
            // the deleted filter and the name sort.
            this._listBoxJobs.ItemsSource = jobs;

            // When an active PosBaseWindow exists, the dialog takes its size and window state so
            // it covers the same area; otherwise the XAML sizes stay.
            this.Owner = WindowHelper.ActiveWindow<PosBaseWindow>();
            if (this.Owner != null)
            {
                this.Width = this.Owner.ActualWidth;
                this.Height = this.Owner.ActualHeight;
                this.WindowState = this.Owner.WindowState;
            }
        }

        private void OnClosed(object sender, EventArgs e)
        {
            this.m_timer.Stop();
        }

        private void OnTimecardClick(object sender, RoutedEventArgs e)
        {
            var view = Owner as Register.Views.MainView;
            view?.Report(ReportType.EmployeeTimecard);
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // Long date plus long time in the current culture; OnLoaded fills the same text once
            // so it shows before the first tick.
            DateTime now = DateTime.Now;
            this._currentTime.Text = now.ToLongDateString() + " " + now.ToLongTimeString();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (this.Owner != null)
            {
                this.Title = this.Owner.Title;
            }

            // The timer starts before the employee check, so with no current employee the clock
            // still appears, but only after the first one-second tick.
            this.m_timer.Start();

            if (this.ClientInterface.CurrentEmployee == null)
            {
                return;
            }

            // Update our controls.
            this._employeeName.Text = this.ClientInterface.CurrentEmployee.FullName;

            DateTime now = DateTime.Now;
            this._currentTime.Text = now.ToLongDateString() + " " + now.ToLongTimeString();

            // Preselects the alphabetically first job so Clock In works without a tap; with no
            // jobs nothing is selected and OnClockInClick returns early.
            if (this._listBoxJobs.Items.Count > 0)
            {
                this._listBoxJobs.SelectedIndex = 0;
            }
        }

        private void OnClockInClick(object sender, RoutedEventArgs e)
        {
            Job job = this._listBoxJobs.SelectedValue as Job;
            if (job == null)
            {
                return;
            }

            // The login-type check applies only to employees without the override flag.
            if (!this.ClientInterface.CurrentEmployee.OverrideJobLoginOptions)
            {
                if (job.CanLoginViaLoginType(this.ClientInterface.CurrentEmployeeLoginType.Value) == false)
                {
                    PosClientMessageBox.Show(UserMessages.SelectedJobDoesNotAllowCurrentLoginType);
                    return;
                }
            }

            this.SelectedJobID = job.Id;
            // Setting DialogResult closes this modal window and makes ShowDialog return true.
            this.DialogResult = true;
        }
    }
}
