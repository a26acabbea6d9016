/*
 * Checks clocked-in employees once a minute and raises a notification when a shift has just begun
 * earning overtime. Initialize keeps only the Overtime-type alerts and starts the timer if any
 * exist. AlertConfigurationUpdated replaces that list and tears the timer down when no overtime
 * alerts remain. On each tick, the employee's pay-period shifts are loaded and passed to
 * PayrollHelper.AllocateLabor, which splits worked minutes by pay factor. The current shift is
 * then tested against every stored alert. The alert list is shared between the configuration calls
 * and the timer callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Pos.Alerting;
using Pos.Register.Alerting.Interfaces;
using Pos.State;
using Pos.State.Labor;
using Pos.Windows;
using Pos.Register.Alerting.Logging;
using Pos.Register.Interfaces.LaborService;
using Alert = Pos.Alerting.Alert;
using Shift = Pos.State.Labor.Shift;

namespace Pos.Register.Alerting.Monitors
{
  public class OvertimeMonitor : MonitorBase, IOvertimeMonitor
  {
    private const AlertType OvertimeAlertType = AlertType.Overtime;
    /// <summary>
    /// The interval is in milliseconds, so 60000 gives one tick per minute.
    /// </summary>
    private const double TimerInterval = 60000d;
    /// <summary>
    /// This key into MinutesByFactor selects the minutes paid at time-and-a-half.
    /// </summary>
    private const decimal OverTimeFactor = 1.5M;
    private readonly List<Alert> _overtimeAlertConfigurations;
    private readonly IClientInterface _clientInterface;
    private System.Timers.Timer _overtimeMonitoringTimer;
    /// <summary>
    /// System.Timers.Timer raises Elapsed on pool threads, so ticks can overlap. This lock makes
    /// them run one at a time.
    /// </summary>
    private readonly object _timerLock = new object();
    private readonly ILogger<IMonitor> _logger;

    public OvertimeMonitor(ILogger<IMonitor> logger, IClientInterface clientInterface, IAlertNotificationService alertNotificationService) : base(logger, alertNotificationService)
    {
      _clientInterface = clientInterface ?? throw new ArgumentNullException(nameof(clientInterface));
      _overtimeAlertConfigurations = new List<Alert>();
      _logger = logger;
    }

    /// <summary>
    /// Rebuilds the stored list from the Overtime-type entries only. When none remain, the timer is
    /// stopped and released.
    /// </summary>
    public void AlertConfigurationUpdated(Dictionary<int, Alert> alerts)
    {
      var alertConfigurations = alerts.Where(a => a.Value.Type == OvertimeAlertType)
          .Select(a => a.Value).ToList();

      _overtimeAlertConfigurations.Clear();
      if (alertConfigurations.Any())
      {
        _overtimeAlertConfigurations.AddRange(alertConfigurations);
      }

      if (!_overtimeAlertConfigurations.Any())
      {
        DetachMonitorsFromShifts();
      }
    }

    private void AttachMonitorToShifts()
    {
      // The null check stops a second timer being created while one is already running.
      if (_overtimeMonitoringTimer == null)
      {
        LogInfo("Initiating the Overtime monitor timer");
        _overtimeMonitoringTimer = new System.Timers.Timer(TimerInterval);
        _overtimeMonitoringTimer.Elapsed += OnOvertimeMonitoringTimerElapsed;
        _overtimeMonitoringTimer.Start();
        LogInfo("Overtime monitor timer has started.");
      }
    }

    private void OnOvertimeMonitoringTimerElapsed(object sender, ElapsedEventArgs e)
    {
      lock (_timerLock)
      {
        LogInfo("Overtime monitor timer elapsed. Starting to process alerts.");
        try
        {
          var employees = _clientInterface.Settings.Employees.Values.Where(emp => !emp.IsDeleted);
          foreach (var employee in employees)
          {
            var employeeState = _clientInterface.GetEmployeeState(employee.Id);
            // Employees whose state is missing or who are not clocked in are skipped, so only
            // people currently working are evaluated.
            if (employeeState != null && employeeState.IsClockedIn)
            {
              // Labor has to be allocated across the whole pay period before the check, because
              // overtime minutes depend on hours worked earlier in the period.
              var shifts = GetEmployeeShifts(employee.Id, _clientInterface.GetPayPeriodDateRange(_clientInterface.State.BusinessDate));
              PayrollHelper.AllocateLabor(_clientInterface.Settings.Options, shifts);
              ProcessAlerts(shifts.CurrentShift);
            }
          }
        }
        catch (Exception exception)
        {
          // Any failure during the tick is logged here, so the timer keeps firing on later ticks.
          LogError(exception, "Error occurred while processing alerts");
        }
      }
    }

    private Shifts GetEmployeeShifts(int employeeId, Syrator.Foundation.DateRange payPeriodDateRange)
    {
      // The shift service is resolved from the global service provider on each call.
      var shiftService = Syrator.Services.ServiceProvider.Instance.GetService<IShiftService>();
      return shiftService.GetShiftsForEmployee(employeeId, payPeriodDateRange);
    }

    private void ProcessAlerts(Shift currentShift)
    {
      foreach (var alert in _overtimeAlertConfigurations)
      {
        if (TryGetNotifications(alert, currentShift, out var notifications))
        {
          SendNotificationsAsync(notifications).ConfigureAwait(false);
        }
      }
    }

    /// <summary>
    /// Returns true only when the shift passes ShouldNotify. In that case the out collection holds
    /// exactly one notification for this alert.
    /// </summary>
    private bool TryGetNotifications(Alert alert, Shift currentShift, out Notifications notifications)
    {
      notifications = new Notifications();

      var overtimeAlertSettings = alert.Settings as OvertimeAlertSettings;

      if (ShouldNotify(overtimeAlertSettings, currentShift))
      {
        var notification = CreateNotification(currentShift.EmployeeId, currentShift.Id, alert);
        NotificationLogger.LogMonitorNotificationInformation(_logger, alert, currentShift);
        notifications.Add(notification);
      }

      return notifications.Count > 0;
    }

    private bool ShouldNotify(OvertimeAlertSettings overtimeAlertSettings, Shift currentShift)
    {
      bool shouldNotify = false;
      // When the alert is limited by job, a shift on a job outside JobIds never notifies.
      if (overtimeAlertSettings.LimitByJob && !overtimeAlertSettings.JobIds.Contains(currentShift.JobId))
      {
        return false;
      }

      if (currentShift.MinutesWorked.MinutesByFactor.ContainsKey(OverTimeFactor))
      {
        var minutesByFactor = currentShift.MinutesWorked.MinutesByFactor[OverTimeFactor];
        // Notifies only when overtime minutes are above 0 and below 2. For example, 1 minute
        // qualifies, but 0 or 2 do not. With one-minute ticks, this window matches the first tick
        // or two after overtime begins.
        if (minutesByFactor > 0 && minutesByFactor < 2)
        {
          shouldNotify = true;
        }
      }

      return shouldNotify;
    }

    private Notification CreateNotification(int employeeId, Guid shiftId, Alert alert)
    {
      var employee = _clientInterface.GetEmployee(employeeId);
      // The details record the employee's full name, the employee id and the shift id. The
      // notification is stamped with local time.
      var overTimeNotificationDetails = (NotificationDetails)new OvertimeNotificationDetails
      {
        EmployeeName = employee.FullName,
        EmployeeId = employee.Id,
        ShiftId = shiftId
      };

      var notification = new Notification
      {
        AlertId = alert.Id,
        Details = overTimeNotificationDetails,
        CreatedTime = DateTime.Now
      };
      return notification;
    }

    /// <summary>
    /// The stored list is cleared before filtering, so calling this again replaces the earlier
    /// configuration. The timer starts only when at least one overtime alert is found.
    /// </summary>
    public void Initialize(Dictionary<int, Alert> alertConfigurations)
    {
      LogInfo("Initializing Overtime monitoring");
      _overtimeAlertConfigurations.Clear();

      var overtimeAlertConfigs = alertConfigurations.Where(alert => alert.Value.Type == OvertimeAlertType)
          .Select(a => a.Value).ToList();
      LogInfo($"{overtimeAlertConfigs.Count} Overtime Alerts found and added to overtime monitor alert config.");
      if (overtimeAlertConfigs.Any())
      {
        _overtimeAlertConfigurations.AddRange(overtimeAlertConfigs);
        AttachMonitorToShifts();
      }
    }

    public void DetachMonitorsFromShifts()
    {
      LogInfo("Disposing of overtime monitor started.");
      // Stop runs before the handler is unhooked and the timer disposed. Setting the field to null
      // lets AttachMonitorToShifts create a new timer later.
      if (_overtimeMonitoringTimer != null)
      {
        _overtimeMonitoringTimer.Stop();
        _overtimeMonitoringTimer.Elapsed -= OnOvertimeMonitoringTimerElapsed;
        _overtimeMonitoringTimer.Dispose();
        _overtimeMonitoringTimer = null;
      }
      LogInfo("Overtime monitor disposed.");
    }
  }
}
