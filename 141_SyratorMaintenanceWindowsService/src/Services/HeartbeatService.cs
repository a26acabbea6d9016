/*
 * Periodically pings the upgrade service with this terminal's location, number and system id. It
 * reports itself online while the last successful ping is no older than twice the configured
 * interval. A one-shot System.Threading.Timer drives it: Start fires the timer at once, and every
 * tick reschedules it with a random delay after its ping. Stop and Dispose disable the timer under
 * the same lock that guards the running flag.
 */
using System;
using System.Threading;
using Syrator.Maintenance.WindowsService.Interfaces;
using Syrator.UpgradeService.Client;
using Microsoft.Extensions.Logging;

namespace Syrator.Maintenance.WindowsService.Services
{
	public class HeartbeatService : IHeartbeatService, ITimedService
	{
		private DateTimeOffset _lastSuccessfulReportedTime;
		private readonly ILogger<HeartbeatService> _logger;
		private readonly IAppConfig _appConfig;
		private readonly TimeSpan _reportingInterval;
		private readonly TimeSpan _runOnceFlag;
		private Timer _timer;
		private readonly object _timerLock = new object();
		private bool _isRunning;
		private readonly Random _random;
		private readonly IMaintenanceServiceStatusProvider _maintenanceServiceClient;

		/// <summary>
		/// With a 60 s interval, online means a successful ping within the last 120 s. Before the
		/// first success, MinValue keeps this false.
		/// </summary>
		public bool IsOnline => (DateTimeOffset.Now - _lastSuccessfulReportedTime) <= Multiply(_reportingInterval, 2);


		private static TimeSpan Multiply(TimeSpan timespan, double multiplier) => TimeSpan.FromTicks((long)(timespan.Ticks * multiplier));

		public HeartbeatService(IAppConfig appConfig, IMaintenanceServiceStatusProvider upgradeWebServiceClient, ILogger<HeartbeatService> logger)
		{
			_appConfig = appConfig ?? throw new ArgumentNullException(nameof(appConfig));
			_random = new Random();
			_maintenanceServiceClient = upgradeWebServiceClient ?? throw new ArgumentNullException(nameof(upgradeWebServiceClient));
			_logger = logger ?? throw new ArgumentNullException(nameof(logger));
			_lastSuccessfulReportedTime = DateTimeOffset.MinValue;

			_reportingInterval = TimeSpan.FromSeconds(appConfig.HeartbeatFrequencyInSeconds);
			_timer = new Timer(OnTimerTick);
			// A period of -1 ms turns off periodic signalling, so each Change call schedules
			// exactly one tick.
			_runOnceFlag = new TimeSpan(days: 0, hours: 0, minutes: 0, seconds: 0, milliseconds: -1);
		}

		public void Dispose()
		{
			Stop();
			lock (_timerLock)
			{
				_timer?.Dispose();
				_timer = null;
			}
			_logger.LogInformation("HeartbeatService has been disposed.");
		}

		public void OnTimerTick(object state)
		{
			try
			{
				_maintenanceServiceClient
					.PingAsync(
						correlationId: Guid.NewGuid(),
						locationId: _appConfig.TerminalInformation.LocationGuid,
						terminalNumber: _appConfig.TerminalInformation.TerminalNumber,
						systemId: _appConfig.SystemId).Wait();
				// Only a completed ping moves the timestamp, so repeated failures let IsOnline
				// lapse after two intervals.
				_lastSuccessfulReportedTime = DateTimeOffset.Now;
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "Error pinging Upgrade Service.");
			}
			finally
			{
				ResetTimer();
			}
		}

		private void ResetTimer()
		{
			// The factor falls in [0.02, 2.0), so a 60 s interval gives the next ping after 1.2 to
			// 120 s, averaging the interval.
			var randomFactor = _random.NextDouble() * 1.98 + .02;
			var nextReportingInterval = Multiply(_reportingInterval, randomFactor);
			_logger.LogDebug("Next Heartbeat is scheduled after {Seconds} seconds.", nextReportingInterval.TotalSeconds);

			lock (_timerLock)
			{
				// Checking the flag under the lock keeps a tick that ends after Stop from
				// re-arming the timer.
				if (_isRunning)
					_timer?.Change(nextReportingInterval, _runOnceFlag);
			}
		}

		public void Start()
		{
			lock (_timerLock)
			{
				_isRunning = true;
				_timer?.Change(dueTime: TimeSpan.FromSeconds(0), period: _runOnceFlag);
			}
		}

		public void Stop()
		{
			lock (_timerLock)
			{
				_isRunning = false;
				_timer?.Change(-1, -1);
			}
		}
	}
}
