using System;
using System.Threading;
using InStoreFrontendService.Client.Services;
using Microsoft.Extensions.Logging;

namespace Pos.Windows.Service
{
	/// <summary>
	/// Sends heartbeats to the in-store frontend service on a one-shot timer that is re-armed after
	/// each tick, so ticks never overlap.
	/// </summary>
	public class HeartbeatService : IHeartbeatService
	{
		private readonly IInStoreFrontendServiceFactory _inStoreFrontendServiceFactory;
		private readonly ISystemClock _systemClock;
		private readonly ILogger<HeartbeatService> _logger;

		private readonly object _lockObject = new object();
		private bool _isDisposed;
		private readonly Random _random = new Random();

		private bool _isEnabled;
		private int _jitterMaxValue;
		private TimeSpan _maxOutstandingHeartbeatInterval;
		private Timer _timer;

		public TimeSpan HeartbeatInterval { get; private set; }

		/// <summary>
		/// This allows ISFS (which might be two minutes past the heartbeat interval) to send us a heartbeat to update LastHeartbeat
		/// The time to send back the SignalR connections online event is ISFS time, which is the time we get back from the heartbeat endpoint.
		/// The time our Clock Drift reset is happening would be our time. So taking the max of those should give a good buffer for clock drift
		/// based on the fact that you can't really detect a disconnect within a few milliseconds anyway.
		/// 
		/// Most communication overhead should be ~100ms. Setting the allowance at 3s should give us plenty of space for occasional delays 
		/// due to any other reason.
		/// </summary>
		public static readonly TimeSpan CommunicationOverheadAllowance = TimeSpan.FromSeconds(3);

		public HeartbeatService(IInStoreFrontendServiceFactory inStoreFrontendServiceFactory,
			ISystemClock systemClock,
			ILogger<HeartbeatService> logger)
		{
			_inStoreFrontendServiceFactory = inStoreFrontendServiceFactory ?? throw new ArgumentNullException(nameof(inStoreFrontendServiceFactory));
			_systemClock = systemClock ?? throw new ArgumentNullException(nameof(systemClock));
			_logger = logger ?? throw new ArgumentNullException(nameof(logger));

			_timer = new Timer(OnTimerTick);

			Status = new HeartbeatStatus();
		}

		public HeartbeatStatus Status { get; set; }

		/// <summary>
		/// True while heartbeats are disabled, and true before the first heartbeat attempt so
		/// startup is not reported unhealthy.
		/// </summary>
		public bool IsHealthy
		{
			get
			{
				if (_isEnabled)
				{
					// Healthy only if the last success is within two intervals plus two jitters
					// plus the overhead allowance.
					return Status.LastSuccessfulHeartbeat != null && _systemClock.UtcNow - Status.LastSuccessfulHeartbeat <= _maxOutstandingHeartbeatInterval ||
						   Status.LastHeartbeatAttempt == null;
				}
				else
				{
					return true;
				}
			}
		}

		public bool SetHeartbeatInterval(int heartbeatIntervalInMilliseconds)
		{
			// A zero or negative interval disables the service. The timer is left as it was, so
			// call Stop to halt a running timer.
			_isEnabled = heartbeatIntervalInMilliseconds > 0;

			if (!_isEnabled)
			{
				_logger.LogInformation($"Heartbeat interval is {heartbeatIntervalInMilliseconds}ms. Heartbeat Service is disabled.");
				HeartbeatInterval = TimeSpan.FromMilliseconds(heartbeatIntervalInMilliseconds);
				return false;
			}

			HeartbeatInterval = TimeSpan.FromMilliseconds(heartbeatIntervalInMilliseconds);

			// Jitter is capped at a tenth of the interval, e.g. 60000ms gives jitter of 0 to
			// 5999ms.
			_jitterMaxValue = heartbeatIntervalInMilliseconds / 10;

			// Example: 60000ms interval gives 60000+6000+60000+6000+3000 = 135000ms before the
			// terminal is reported unhealthy.
			_maxOutstandingHeartbeatInterval = HeartbeatInterval + TimeSpan.FromMilliseconds(_jitterMaxValue) // One Heartbeat time allowance
												+ HeartbeatInterval + TimeSpan.FromMilliseconds(_jitterMaxValue) // Second Heartbeat time allowance
												+ CommunicationOverheadAllowance; // communication overhead allowance

			Start();

			return true;
		}

		public void Start()
		{
			if (_isEnabled)
			{
				// The first tick uses no jitter. The period is infinite, so the timer fires only
				// once per Change call.
				_timer.Change(GetNextScheduledDueTime(false), new TimeSpan(0, 0, 0, 0, -1));
				_logger.LogInformation($"Starting heartbeat service with interval {HeartbeatInterval.TotalMilliseconds}ms.");
			}
		}
		public void Stop()
		{
			// -1 for both due time and period halts the timer without disposing it.
			_timer.Change(-1, -1);
			_logger.LogInformation("Stopping Heartbeat service.");
		}

		public void Dispose()
		{
			lock (_lockObject)
			{
				if (_isDisposed)
				{
					return;
				}

				// The flag is set under the same lock that OnTimerTick takes before re-arming, so
				// a disposed timer is never re-armed.
				Dispose(true);
				_isDisposed = true;
			}

			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_timer != null)
				{
					if (_timer != null)
					{
						Stop();
						_timer.Dispose();
						_timer = null;
					}
				}
			}
		}

		private void OnTimerTick(object state)
		{
			try
			{
				// The finally block re-arms the timer even if Heartbeat throws, so one failure
				// does not stop future heartbeats.
				Heartbeat();
			}
			finally
			{
				lock (_lockObject)
				{
					if (!_isDisposed)
					{
						_timer.Change(GetNextScheduledDueTime(true), new TimeSpan(0, 0, 0, 0, -1));
					}
				}
			}
		}

		private void Heartbeat()
		{
			try
			{
				var service = _inStoreFrontendServiceFactory.CreateService();
				if (service is null)
				{
					_logger.LogWarning("In-Store Frontend Service is not setup properly or not yet initialized");
					return;
				}

				if (!service.IsTerminalInitialized)
				{
					_logger.LogWarning("Cannot send heartbeat until terminal is initialized.");
					return;
				}

				// The attempt is stamped before posting, so a post that fails leaves the attempt
				// newer than the last success.
				Status.LastHeartbeatAttempt = _systemClock.UtcNow;
				service.PostHeartbeat(HeartbeatInterval);
				// Set only after PostHeartbeat returns, so a failed post leaves the last success
				// unchanged.
				Status.LastSuccessfulHeartbeat = _systemClock.UtcNow;
			}
			catch (Exception e)
			{
				// The exception is swallowed so the timer callback never throws on a thread-pool
				// thread.
				_logger.LogError(e, "Error sending heartbeat.");
			}
		}

		/// <summary>
		/// Calculates the next schedule after a certain jitter. The result will be 10% more or the heartbeat interval
		/// In the worst case scenario the heartbeat time will be Ihs + Jitter_Max + Ihs + Jitter_Max = 2Ihs + 2Jitter_max = 1.2 * 2 * Ihs
		/// </summary>
		public TimeSpan GetNextScheduledDueTime(bool enableJitter)
		{
			if (!_isEnabled)
			{
				return Timeout.InfiniteTimeSpan;
			}

			int jitter = 0;
			if (enableJitter)
			{
				// Random.Next(max) returns 0 to max-1, and 0 when max is 0.
				jitter = _random.Next(_jitterMaxValue);
			}

			return HeartbeatInterval.Add(TimeSpan.FromMilliseconds(jitter));
		}
	}
}
