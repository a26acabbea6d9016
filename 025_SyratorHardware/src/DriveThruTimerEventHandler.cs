/*
 * Forwards setup and processed events to an injected drive-thru timer, reading the client's
 * current state at each event. Initialize passes the location's drive-thru timer options to the
 * timer, and UpdateOnEventProcessed hands it each event together with that state. Both methods
 * catch and log any exception, so a timer failure never reaches the caller.
 */
using System;
using Syrator.Hardware.Interfaces;
using Microsoft.Extensions.Logging;
using Pos.Settings;
using Pos.State;
using Pos.State.Events;
using Pos.Windows;

namespace Syrator.Hardware
{
    public interface IDriveThruTimerEventHandler
    {
        void Initialize(ILocationSettings locationSettings);

        void UpdateOnEventProcessed(EventBase eventBase);
    }

    public class DriveThruTimerEventHandler : IDriveThruTimerEventHandler
    {
        private readonly IClientInterface _clientInterface;
        private readonly IDriveThruTimer _driveThruTimer;
        private readonly ILoggerFactory _loggerFactory;
        private readonly ILogger _logger;

        public DriveThruTimerEventHandler(IClientInterface clientInterface, IDriveThruTimer driveThruTimer, ILoggerFactory loggerFactory)
        {
            _clientInterface = clientInterface;
            // Only the timer is required. A null client interface shows up later as an exception,
            // which UpdateOnEventProcessed catches and logs.
            _driveThruTimer = driveThruTimer ?? throw new ArgumentNullException(nameof(driveThruTimer));
            _loggerFactory = loggerFactory;
            // This is null when no logger factory is given, so every log call uses ?. and is
            // skipped in that case.
            _logger = loggerFactory?.CreateLogger<DriveThruTimerEventHandler>();
        }

        public void Initialize(ILocationSettings locationSettings)
        {
            try
            {
                var driveThruTimerOptions = locationSettings.Options.System.DriveThruTimer;
                _driveThruTimer.Initialize(_loggerFactory, driveThruTimerOptions, locationSettings);
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex,$"DriveThruTimer error in {GetType().Name}");
            }
        }

        public void UpdateOnEventProcessed(EventBase eventBase)
        {
            try
            {
                var state = _clientInterface.State;
                _driveThruTimer.UpdateDriveThruTimer(eventBase, state);
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, $"DriveThruTimer error in {GetType().Name}");
            }
        }
    }
}
