/*
 * Declares a service controlled only through parameterless Start and Stop methods.
 */
using Syrator.InStore.Logging.ErrorReporting;
using Pos.Clients;

namespace Pos.Windows.TerminalStatusReportingService
{
    public interface ITerminalStatusReportingService
    {
        void Start();

        void Stop();
    }
}
