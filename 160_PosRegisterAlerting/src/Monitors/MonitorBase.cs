/*
 * Shared helpers for alert monitors. They collect shifts for every non-deleted employee through
 * the client interface, send notifications through the alert notification service, and write log
 * lines that can carry shift context. Subclasses pass in the logger and notification service, and
 * the base class keeps both for these helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Pos.Alerting;
using Pos.Register.Alerting.Interfaces;
using Pos.State.Labor;
using Pos.Windows;

namespace Pos.Register.Alerting.Monitors
{
  public abstract class MonitorBase
  {
    private readonly ILogger _logger;
    private readonly IAlertNotificationService _alertNotificationService;
    protected MonitorBase(ILogger logger, IAlertNotificationService alertNotificationService)
    {
      _logger = logger;
      _alertNotificationService = alertNotificationService;
    }

    /// <summary>
    /// Walks each non-deleted employee's state and keeps only the shifts flagged as clocked in. An
    /// empty result means nobody is on the clock.
    /// </summary>
    protected List<Shift> GetAllActiveShifts(IClientInterface clientInterface)
    {
      var shifts = new List<Shift>();
      var employees = clientInterface.Settings.Employees.Values.Where(emp => !emp.IsDeleted);

      foreach (var employee in employees)
      {
        var employeeState = clientInterface.GetEmployeeState(employee.Id);
        foreach (var shift in employeeState.Shifts)
        {
          if (shift.Value.IsClockedIn)
          {
            shifts.Add(shift.Value);
          }
        }
      }

      return shifts;
    }

    /// <summary>
    /// Same walk as GetAllActiveShifts but with no clocked-in filter, so finished shifts are
    /// included too.
    /// </summary>
    protected List<Shift> GetAllShifts(IClientInterface clientInterface)
    {
      var shifts = new List<Shift>();
      var employees = clientInterface.Settings.Employees.Values.Where(emp => !emp.IsDeleted);

      foreach (var employee in employees)
      {
        var employeeState = clientInterface.GetEmployeeState(employee.Id);
        foreach (var shift in employeeState.Shifts)
        {
          shifts.Add(shift.Value);
        }
      }

      return shifts;
    }

    /// <summary>
    /// Persisting comes before publishing, so the publish step runs after the new notifications
    /// have been handed to the service.
    /// </summary>
    protected async Task SendNotificationsAsync(Notifications notifications)
    {
      await _alertNotificationService.PersistNotificationsAsync(notifications);
      await _alertNotificationService.PublishAlertNotificationsAsync();
    }

    protected void LogInfo(string message, Shift shift = null)
    {
      // With a shift given, the message is prefixed with its shift and employee ids, for example
      // "SHIFT_ID: {id}; EMP_ID: 7: message: text". Without one, the message is logged as is.
      _logger.LogInformation(shift != null ? $"SHIFT_ID: {shift.Id}; EMP_ID: {shift.EmployeeId}: message: {message}" : message);
    }

    protected void LogError(Exception exception, string message)
    {
      _logger.LogError(exception, message);
    }
  }
}
