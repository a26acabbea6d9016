using Syrator.InStore.Logging.ErrorReporting;
using Pos.Clients;
using Pos.State.ErrorReporting.Persistence;
using TerminalHeartbeatService = Pos.State.TerminalHeartbeat.Persistence.ITerminalHeartbeatService;
using TerminalService = Pos.State.Terminal.Persistence.ITerminalService;

namespace Pos.Windows.TerminalStatusReportingService
{
    /// <summary>
    /// Start begins reporting terminal status and Stop ends it.
    /// </summary>
    public interface ITerminalStatusReportingService
    {
        void Start();

        void Stop();
    }
}
