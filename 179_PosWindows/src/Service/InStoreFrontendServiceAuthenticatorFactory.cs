/*
 * Builds an authenticator for the in-store frontend service from the locally stored access key,
 * the configured options and the request signer. It returns null when the key or the base URL is
 * missing, which lets the caller fall back to another token source.
 */
using System;
using InStoreFrontendService.Client;
using InStoreFrontendService.Client.Services;
using Microsoft.Extensions.Logging;

namespace Pos.Windows.Service
{
	/// <summary>
	/// Constructs an <see cref="IInStoreFrontendServiceAuthenticator"/> instance.
	/// </summary>
	public class InStoreFrontendServiceAuthenticatorFactory : IInStoreFrontendServiceAuthenticatorFactory
	{
		private readonly IAccessKeyLocalStorage _accessKeyLocalStorage;
		private readonly ILogger<InStoreFrontendServiceAuthenticatorFactory> _logger;
		private readonly IInStoreFrontendServiceOptionsProvider _optionsProvider;
		private readonly IHmacRequestSigner _requestSigner;

		/// <summary>
		/// Constructs an <see cref="InStoreFrontendServiceAuthenticatorFactory"/> instance.
		/// </summary>
		public InStoreFrontendServiceAuthenticatorFactory(
			IAccessKeyLocalStorage accessKeyLocalStorage,
			IInStoreFrontendServiceOptionsProvider optionsProvider,
			IHmacRequestSigner requestSigner,
			ILogger<InStoreFrontendServiceAuthenticatorFactory> logger)
		{
			_accessKeyLocalStorage = accessKeyLocalStorage
				?? throw new ArgumentNullException(nameof(accessKeyLocalStorage));
			_optionsProvider = optionsProvider
				?? throw new ArgumentNullException(nameof(optionsProvider));
			_requestSigner = requestSigner
				?? throw new ArgumentNullException(nameof(requestSigner));
			_logger = logger
				?? throw new ArgumentNullException(nameof(logger));
		}

		/// <summary>
		/// Constructs an authenticator instance.
		/// </summary>
		public IInStoreFrontendServiceAuthenticator CreateAuthenticator()
		{
			// Storage and options are read again on every call, so a key or URL set later is
			// picked up without recreating the factory.
			byte[] accessKey = _accessKeyLocalStorage.GetAccessKey();

			if (accessKey is null)
			{
				_logger.LogWarning("Missing access key.");
				return null;
			}

			HttpInStoreFrontendServiceOptions options = _optionsProvider.GetOptions();

			// A null or whitespace base URL counts as not configured, like a missing key; both
			// cases log a warning instead of throwing.
			if (string.IsNullOrWhiteSpace(options.BaseUrl))
			{
				_logger.LogWarning("Missing ISFS base URL.");
				return null;
			}

			return new InStoreFrontendServiceAuthenticator(options, accessKey, _requestSigner);
		}
	}
}
