/*
 * Keeps an authorization token in memory, saves it to a repository and refreshes it on a one-shot
 * timer. The constructor takes the stored token if it has not expired and schedules the first
 * tick. Each tick asks ShouldRequestToken whether a new token is needed and, if so, fetches one
 * through RequestNewToken: the ISFS authenticator first, then the POS client. The string then goes
 * to ProcessNewToken, which checks it, saves it and publishes it. ConfigureToken feeds tokens
 * supplied from outside into the same path, and the timer is re-armed after every tick until
 * Dispose.
 */
using System;
using System.Threading;
using InStoreFrontendService.Client;
using InStoreFrontendService.Client.Services;
using InStoreFrontendService.TerminalClient.Services;
using Microsoft.Extensions.Logging;
using Pos.InStoreClientService.Message;

namespace Pos.Windows.Service
{
	/// <summary>
	/// Handles checking, fetching, and refreshing the ISFS authorization token.
	/// </summary>
	public class AuthorizationTokenProvider : IAuthorizationTokenProvider, IDisposable
	{
		/// <summary>
		/// Delay before the next tick while a valid token is held.
		/// </summary>
		private static readonly TimeSpan LongPeriod = TimeSpan.FromMinutes(1);

		// Don't start a repeating timer; the timer is restarted after each tick.
		private static readonly TimeSpan NoPeriod = TimeSpan.FromMilliseconds(-1);

		/// <summary>
		/// Shorter delay used while no token is held or the held one has expired, so a missing
		/// token is retried sooner.
		/// </summary>
		private static readonly TimeSpan ShortPeriod = TimeSpan.FromSeconds(15);

		private readonly IAuthorizationTokenRepository _authorizationTokenRepository;
		private readonly IClientInterface _clientInterface;
		/// <summary>
		/// Lazy, so the factory delegate runs on the first token request rather than during
		/// construction.
		/// </summary>
		private readonly Lazy<IInStoreFrontendServiceAuthenticatorFactory> _isfsAuthenticatorFactory;
		private readonly ILogger<AuthorizationTokenProvider> _logger;
		private readonly Timer _refreshTimer;
		private readonly ISystemClock _systemClock;

		/// <summary>
		/// Serializes ProcessNewToken so that comparing against the current token and replacing it
		/// happen as one step.
		/// </summary>
		private readonly object _newTokenLock = new object();
		/// <summary>
		/// Guards the repository writes made by ClearToken and SaveTokenToRepository.
		/// </summary>
		private readonly object _repositoryLock = new object();

		private bool _disposed;
		/// <summary>
		/// Null when no usable token is held; it is always replaced as a whole object, never
		/// changed in place.
		/// </summary>
		private TokenHolder _tokenHolder;

		private IInStoreFrontendServiceAuthenticatorFactory IsfsAuthenticatorFactory =>
			_isfsAuthenticatorFactory.Value;

		/// <summary>
		/// Constructs the provider instance.
		/// </summary>
		public AuthorizationTokenProvider(
			IAuthorizationTokenRepository authorizationTokenRepository,
			Func<IInStoreFrontendServiceAuthenticatorFactory> isfsAuthenticatorFactoryFunc,
			IClientInterface clientInterface,
			ISystemClock systemClock,
			ILogger<AuthorizationTokenProvider> logger)
		{
			_authorizationTokenRepository = 
				authorizationTokenRepository ?? throw new ArgumentNullException(nameof(authorizationTokenRepository));
			_isfsAuthenticatorFactory = 
				new Lazy<IInStoreFrontendServiceAuthenticatorFactory>(
					isfsAuthenticatorFactoryFunc ?? throw new ArgumentNullException(nameof(isfsAuthenticatorFactoryFunc)));
			_clientInterface =
				clientInterface ?? throw new ArgumentNullException(nameof(clientInterface));
			_systemClock = 
				systemClock ?? throw new ArgumentNullException(nameof(systemClock));
			_logger = logger
				?? throw new ArgumentNullException(nameof(logger));

			IAuthorizationToken repositoryToken = GetTokenFromRepository();

			// An expired stored token is ignored and the holder stays null, so the first tick
			// comes after ShortPeriod and requests a fresh token.
			if (repositoryToken != null && !repositoryToken.IsExpired)
			{
				_tokenHolder = new TokenHolder(repositoryToken, _systemClock.UtcNow);
			}

			// NoPeriod stops the timer from repeating by itself; OnRefreshTimerTick re-arms it
			// after each run.
			_refreshTimer = new Timer(OnRefreshTimerTick, null, GetRefreshTimerDueTime(), NoPeriod);
		}

		/// <inheritdoc />
		public event EventHandler AuthorizationTokenLoaded;

		/// <inheritdoc />
		public void ClearToken()
		{
			// The in-memory token is dropped before the repository write, so GetToken returns null
			// even if clearing storage fails.
			_tokenHolder = null;

			lock (_repositoryLock)
			{
				try
				{
					_authorizationTokenRepository.UpdateToken(null);
				}
				catch (Exception e)
				{
					_logger.LogError(e, "Failed to clear authorization token from local storage.");
				}
			}
		}

		/// <summary>
		/// Saves an authorization token.
		/// </summary>
		/// <param name="token">The token string representing an authorization token.</param>
		public void ConfigureToken(string token)
		{
			if (_clientInterface.UsesVirtualConnection)
			{
				_logger.LogInformation("Configuring token with virtual connection. " +
					"Local repository will be used.");
			}

			// A blank token is ignored and the current token stays in place.
			if (string.IsNullOrWhiteSpace(token))
			{
				_logger.LogWarning("No authorization token included in begin session result.");
				return;
			}

			ProcessNewToken(token);
		}

		/// <inheritdoc />
		public void Dispose()
		{
			// Takes the same lock as the rescheduling in OnRefreshTimerTick, so Change can't be
			// called on the timer after it is disposed.
			lock (_refreshTimer)
			{
				if (_disposed)
				{
					return;
				}

				_disposed = true;

				_refreshTimer.Dispose();
			}
		}

		private TimeSpan GetRefreshTimerDueTime()
		{
			// Works on a snapshot of the field, so a token replaced concurrently does not change
			// the object being tested.
			TokenHolder t = _tokenHolder;
			return t is null || t.Token.IsExpired ? ShortPeriod : LongPeriod;
		}

		/// <summary>
		/// Gets the current, unexpired token or null if none is available.
		/// </summary>
		public IAuthorizationToken GetToken()
		{
			TokenHolder tokenHolder = _tokenHolder;

			if (tokenHolder != null && !tokenHolder.Token.IsExpired)
			{
				return tokenHolder.Token;
			}

			// An expired token is discarded here, so later calls and ShouldRequestToken see no
			// token.
			_tokenHolder = null;
			return null;
		}

		private IAuthorizationToken GetTokenFromRepository()
		{
			try
			{
				var token = _authorizationTokenRepository.GetToken();
				
				// The stored string is wrapped with the system clock; if parsing throws, the catch
				// below returns null, the same as a missing token.
				return token is null ? null : new AuthorizationToken(_systemClock, token);
			}
			catch (Exception e)
			{
				_logger.LogError(e, "Error retrieving authorization token from repository.");
				return null;
			}
		}

		/// <summary>
		/// Refreshes the current token if its remaining TTL is small.
		/// </summary>
		public void OnRefreshTimerTick(object state)
		{
			try
			{
				if (!ShouldRequestToken(_tokenHolder))
				{
					return;
				}

				string newTokenString = RequestNewToken();

				// Null means both sources failed or returned nothing; the current token is kept
				// and the next tick tries again.
				if (newTokenString != null)
				{
					ProcessNewToken(newTokenString);
				}
			}
			catch (Exception e)
			{
				_logger.LogError(e, "Error refreshing authorization token.");
			}
			finally
			{
				// Rescheduled in finally so a failed refresh still ends in another attempt; after
				// Dispose, the timer is not rescheduled.
				lock (_refreshTimer)
				{
					if (!_disposed)
					{
						_refreshTimer.Change(GetRefreshTimerDueTime(), NoPeriod);
					}
				}
			}
		}

		/// <summary>
		/// Decode the new token and use it if valid and the property changes necessary; otherwise do nothing.
		/// </summary>
		public void ProcessNewToken(string newTokenString)
		{
			lock (_newTokenLock)
			{
				IAuthorizationToken newToken = null;

				try
				{
					// A string that fails to parse is rejected without touching the current token.
					newToken = new AuthorizationToken(_systemClock, newTokenString);
				}
				catch (Exception e)
				{
					_logger.LogError(e, "New authorization token is invalid.");
					return;
				}

				if (newToken.IsExpired)
				{
					_logger.LogError("New authorization token is expired.");
					return;
				}

				// When no token is held, the lifted comparison is false and the new token is
				// accepted; an equal expiration is accepted too. Example: the current token
				// expires in 10 hours and the new one in 8, so the new one is discarded.
				if (_tokenHolder?.Token?.ExpirationTime > newToken.ExpirationTime)
				{
					_logger.LogWarning("New authorization token expires sooner than current token.");
					return;
				}

				// The string is saved before the holder is replaced; a storage failure is only
				// logged, so the token is still used in memory.
				SaveTokenToRepository(newTokenString);

				_logger.LogInformation($"Authorization token updated. " +
					$"New expiration time: {newToken.ExpirationTime:O}");

				_tokenHolder = new TokenHolder(newToken, _systemClock.UtcNow);

				// Raised while _newTokenLock is held, so handlers finish before another
				// ProcessNewToken can continue.
				RaiseAuthorizationTokenLoadedEvent();
			}
		}

		private void RaiseAuthorizationTokenLoadedEvent()
		{
			AuthorizationTokenLoaded?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Call the ISFS then attempt to fail over to the POS if the ISFS is not yet active.
		/// </summary>
		public string RequestNewToken()
		{
			// The factory returns null when it can't build an authenticator, which goes straight
			// to the POS fallback.
			IInStoreFrontendServiceAuthenticator isfsAuthenticator =
				IsfsAuthenticatorFactory.CreateAuthenticator();

			if (isfsAuthenticator != null)
			{
				try
				{
					string token = isfsAuthenticator.Authenticate();

					if (token != null)
					{
						return token;
					}

					_logger.LogWarning("No authorization token returned from the ISFS. "
						+ "Failing over to POS service.");
				}
				catch (Exception e)
				{
					_logger.LogError(e, "Error retrieving authorization token from the ISFS. "
						+ "Failing over to POS service.");
				}
			}

			// Without a POS connection there is no fallback, so null is returned and the caller
			// keeps its current token.
			if (!_clientInterface.IsConnected)
			{
				return null;
			}

			_logger.LogInformation("Requesting new authorization token.");

			GetFrontendServiceSecurityTokenReply reply =
				_clientInterface.GetFrontendServiceSecurityToken();

			// A blank token from the POS service is treated as no token.
			if (string.IsNullOrWhiteSpace(reply.Token))
			{
				_logger.LogWarning("No authorization token returned from POS service.");
				return null;
			}

			return reply.Token;
		}

		private void SaveTokenToRepository(string token)
		{
			try
			{
				lock (_repositoryLock)
				{
					_authorizationTokenRepository.UpdateToken(token);
				}
			}
			catch (Exception e)
			{
				_logger.LogError(e, "Error saving authorization token to repository.");
			}
		}

		/// <summary>
		/// Checks whether the new token needs to be requested.
		/// </summary>
		public bool ShouldRequestToken(TokenHolder tokenHolder)
		{
			if (tokenHolder == null || tokenHolder.Token.IsExpired)
			{
				return true;
			}

			// With less than six hours left, a refresh is requested on every tick, whatever the
			// token's age.
			if (tokenHolder.Token.ExpirationTime - _systemClock.UtcNow < TimeSpan.FromHours(6))
			{
				return true;
			}

			// Half the token's lifetime, measured from when this process accepted it. Example:
			// accepted at hour 0 and expiring at hour 24, the threshold is hour 12, so earlier
			// ticks return false and later ones true. A token with 10 hours left when accepted
			// hits the six-hour rule after hour 4, before its halfway point at hour 5.
			double age = (tokenHolder.Token.ExpirationTime - tokenHolder.CreatedTime).TotalMilliseconds * .5;
			var thresholdToExpiredTime = tokenHolder.CreatedTime + TimeSpan.FromMilliseconds(age);

			// Check whether the obtained token is past halfway to expiry.
			return _systemClock.UtcNow > thresholdToExpiredTime;
		}

		/// <summary>
		/// Pairs a token with the local time it was accepted; the constructor rejects null or
		/// already-expired tokens, so every holder starts out valid.
		/// </summary>
		public class TokenHolder
		{
			public DateTimeOffset CreatedTime { get; }
			public IAuthorizationToken Token { get; }

			public TokenHolder(IAuthorizationToken token, DateTimeOffset createdTime)
			{
				if (token == null || token.IsExpired)
				{
					throw new ArgumentException("Invalid 'token' argument.");
				}

				Token = token;
				CreatedTime = createdTime;
			}
		}
	}
}
