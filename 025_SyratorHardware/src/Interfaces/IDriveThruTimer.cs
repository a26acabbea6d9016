/*
 * Contract for a drive-thru timer plugin: setup with options and settings, then an update per
 * processed event with current state.
 */
using Microsoft.Extensions.Logging;
using Pos;
using Pos.Settings;
using Pos.State;
using Pos.State.Events;

namespace Syrator.Hardware.Interfaces
{
    public interface IDriveThruTimer
    {
        void Initialize(ILoggerFactory loggerFactory, IDriveThruTimerOptions driveThruTimerOptions, ILocationSettings locationSettings);

        void UpdateDriveThruTimer(EventBase eventBase, IState state);
    }
}
