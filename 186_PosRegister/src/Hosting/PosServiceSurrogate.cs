using System.Diagnostics;
using Syrator.Foundation;
using Microsoft.Extensions.Logging;
using Pos.InStoreClientService.Hosting;
using Pos.Settings;
using Pos.State;

namespace Pos.Register.Hosting
{
    /// <summary>
    /// Class to instantiate/start/stop surrogate process.
    /// </summary>
    [Surrogate("Pos.InStoreClientServiceProxy", "..\\..\\..\\..\\Library\\Pos.InStoreClientService.Core")]
    public partial class PosServiceSurrogate : PosServiceSurrogateBase, IDataSetContext, IPosHostCallback
    {
        /// <summary>
        /// Delay in milliseconds, so 10000 is ten seconds, waited before the first broadcast of a
        /// change to reduced-service mode.
        /// </summary>
        private const int DegradedModeChangedInitialBroadcastDelay = 10000;
        static PosServiceSurrogate _instance;

        /// <summary>
        /// Times start-up of the surrogate.
        /// </summary>
        readonly Stopwatch _initStopwatch;
        readonly ILogger<PosServiceSurrogate> _logger;
        ILocationSettings _settingsWithChanges;
    }
}
