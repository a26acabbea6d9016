/*
 * Watches two log folders for upload: the terminal's own log folder and the maintenance service's
 * log path, both tagged with the terminal's location and id. Start replaces any previous monitors
 * with new ones built by the factory. A terminal-information change event re-runs Start unless
 * Stop has been requested. Start and Stop log their failures instead of throwing.
 */
using System;
using Syrator.InStore.Logging.FileUploader.UploadTask;
using Syrator.Maintenance.WindowsService.Constants;
using Syrator.Maintenance.WindowsService.Interfaces;
using Microsoft.Extensions.Logging;

namespace Syrator.Maintenance.WindowsService.Services
{
	public class LogShippingService : ILogShippingService
	{
		private IAppConfig _appConfig;
		private ILogFileMonitor _terminalLogFileMonitor;
		private ILogFileMonitor _bmsLogFileMonitor;
		private readonly ILogFileMonitorFactory _logFileMonitorFactory;
		private readonly ILogger<LogShippingService> _logger;
		private bool _stopRequested;

		public LogShippingService(IAppConfig appConfig,
			ILogFileMonitorFactory logFileMonitorFactory,
			ILogger<LogShippingService> logger)
		{
			_appConfig = appConfig ?? throw new ArgumentNullException(nameof(appConfig));
			_logFileMonitorFactory = logFileMonitorFactory ?? throw new ArgumentNullException(nameof(logFileMonitorFactory));
			_logger = logger ?? throw new ArgumentNullException(nameof(logger));
			// Starting as stopped means terminal-information events that arrive before the first
			// Start are ignored.
			_stopRequested = true;

			// The handler is removed again in Dispose. While subscribed, the config object holds a
			// reference to this instance and keeps calling Start on changes.
			_appConfig.TerminalInformationChanged += OnTerminalInformationChanged;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposing)
			{
				return;
			}

			if (_appConfig != null)
			{
				_appConfig.TerminalInformationChanged -= OnTerminalInformationChanged;
				// Clearing the reference makes a second Dispose skip the unsubscribe.
				_appConfig = null;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			_logger.LogInformation("LogShippingService has been disposed.");
		}

		private void OnTerminalInformationChanged(object sender, EventArgs args)
		{
			if (_stopRequested)
			{
				return;
			}
			Start();
		}

		public void Start()
		{
			try
			{
				// The flag is cleared before the early-return checks, so a Start that gives up
				// still lets later terminal-information changes retry it.
				_stopRequested = false;
				if (!_appConfig.IsTerminalAndServiceInformationPopulated)
				{
					_logger.LogDebug("Terminal information is not available. Log folder monitoring will not run.");
					return;
				}

				// Any running monitors are stopped before the fields are overwritten with new
				// ones.
				_terminalLogFileMonitor?.Stop();
				_bmsLogFileMonitor?.Stop();

				var terminalInfo = _appConfig.TerminalInformation;

				if (string.IsNullOrEmpty(terminalInfo.TerminalLogFileFolder))
				{
					_logger.LogDebug("Terminal log folder is not available. Log folder monitoring will not run.");
					return;
				}

				_terminalLogFileMonitor = _logFileMonitorFactory.Create(
					terminalInfo.LocationGuid,
					terminalInfo.TerminalId,
					terminalInfo.TerminalType.ToString(),
					terminalInfo.TerminalLogFileFolder
				);

				// The second monitor uses the Maintenance software type and the service's own log
				// path, with the same location and terminal ids.
				_bmsLogFileMonitor = _logFileMonitorFactory.Create(
					terminalInfo.LocationGuid,
					terminalInfo.TerminalId,
					TerminalSoftwareType.Maintenance.ToString(),
					_appConfig.BMSLogPath
				);

				_terminalLogFileMonitor.Start();
				_bmsLogFileMonitor.Start();
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "Service failed to start.");
			}
		}

		public void Stop()
		{
			try
			{
				_stopRequested = true;
				_terminalLogFileMonitor?.Stop();
				_bmsLogFileMonitor?.Stop();
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "Service failed to stop.");
			}
		}
	}
}
