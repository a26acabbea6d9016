using Microsoft.Extensions.Logging;
using Syrator.Windows;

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
        /// A logger named after the window's class.
        /// </summary>
        protected ILogger Logger => _logger ?? (_logger = LoggerFactory.CreateLogger(GetType()));

        /// <summary>
        /// The terminal's current order and quantity.
        /// </summary>
        protected OrderManager OrderManager => OrderController.OrderManager;
    }
}
