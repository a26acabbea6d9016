using Microsoft.Extensions.Logging;

namespace Syrator.Hardware
{
    /// <summary>
    /// Base of the printer drivers: style properties as stored values, the lock the transports
    /// share and diagnostic logging under the printer's name.
    /// </summary>
    public abstract class PrinterServer : IPrinterServer
    {
        protected PrinterServer(ILogger logger)
        {
            Logger = logger;
        }

        protected ILogger Logger { get; }

        /// <summary>
        /// Serializes access to the device between callers and the status timer.
        /// </summary>
        protected object LockObject { get; } = new object();

        /// <summary>
        /// Port or address of the printer, put in front of each diagnostic message.
        /// </summary>
        protected string DiagnosticName { get; set; }

        public virtual bool Bold { get; set; }
        public virtual bool DoubleHeight { get; set; }
        public virtual bool DoubleWidth { get; set; }
        public virtual JustificationType Justification { get; set; }
        public virtual bool Reverse { get; set; }

        public abstract bool Close();
        public abstract void Cut();
        public abstract void Initialize(PrinterServerSettings settings);
        public abstract bool IsInitialized();
        public abstract void Open();
        public abstract void PrintCenteredLine(string line);
        public abstract void PrintLeftCenterRight(string left, string center, string right);
        public abstract void PrintLeftRight(string left, string right);
        public abstract void PrintLine(string line);
        public abstract void PrintLineFeed();
        public abstract void PrintRight(string right);
        public abstract void PrintText(string text);
        public abstract void SendBuffer();
        public abstract void UpdateStatus();

        protected void LogDiagnostic(string message)
        {
            Logger?.LogDebug("{0}: {1}", DiagnosticName ?? GetType().Name, message);
        }

        protected void LogWarning(string message)
        {
            Logger?.LogWarning("{0}: {1}", DiagnosticName ?? GetType().Name, message);
        }
    }
}
