using Syrator.Windows;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Pos.Windows
{
    /// <summary>
    /// Base of every window and dialog of the POS screens.
    /// </summary>
    public class PosBaseWindow : BaseWindow
    {
        private ILoggerFactory _loggerFactory;
        private ILogger _logger;

        /// <summary>
        /// Whether the window shows the wide on-screen keyboard; the loyalty dialogs then take their owner's full width.
        /// </summary>
        public bool HasExpandedKeyboard { get; set; }

        /// <summary>
        /// The terminal's logger factory, resolved on first use.
        /// </summary>
        protected ILoggerFactory LoggerFactory => _loggerFactory ?? (_loggerFactory = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>(true));

        /// <summary>
        /// The window's logger, made by the registered logger factory; with none registered nothing is logged.
        /// </summary>
        protected ILogger Logger =>
            _logger ??= Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>()?.CreateLogger(GetType()) ?? NullLogger.Instance;

        /// <summary>
        /// The terminal's current order and quantity.
        /// </summary>
        protected OrderManager OrderManager => OrderController.OrderManager;
    }
}
