using Microsoft.Extensions.Logging;

namespace Pos.Windows
{
    /// <summary>
    /// The logger factory of a terminal program, as the program's start registers it.
    /// </summary>
    public interface ITerminalLoggerFactory : ILoggerFactory
    {
    }
}
