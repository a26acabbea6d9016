using log4net;

namespace IxriNor
{
    /// <summary>
    /// Log of the simulator: information lines to log4net.
    /// </summary>
    public class Logging
    {
        private readonly ILog log;

        public Logging(string name = "IxriNor")
        {
            log = LogManager.GetLogger(name);
        }

        public void LogInformation(string message)
        {
            log.Info(message);
        }
    }
}
