using Microsoft.Extensions.Logging;

namespace Pos.Hardware.Devices
{
	/// <summary>
	/// Stand-in for the fingerprint reader start-up (the reader's driver SDK is not available here):
	/// Initialize only logs that no reader was started, so fingerprint subscriptions stay unanswered.
	/// </summary>
	public static class FingerPrintReaderManager
	{
		public static void Initialize()
		{
			var loggerFactory = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>(true);
			loggerFactory.CreateLogger(typeof(FingerPrintReaderManager).Name).LogInformation("No fingerprint reader driver is available; the reader is not started.");
		}
	}
}
