using System;
using System.Text;
using InStoreFrontendService.Client.Services;
using Microsoft.Extensions.Logging;
using Pos.InStoreClientService.Data;

namespace Pos.Windows.Service
{
	/// <summary>
	/// Requests the AccessKey once, when absent, in order to prepare the ISFS.
	/// It also updates the address and heartbeat interval as needed.
	/// </summary>
	public class InStoreFrontendServiceTransitionService : IInStoreFrontendServiceTransitionService
	{
		private readonly IAccessKeyLocalStorage _accessKeyLocalStorage;
		private readonly IInStoreFrontendServiceFactory _inStoreFrontendServiceFactory;
		private readonly ILogger<InStoreFrontendServiceTransitionService> _logger;
		private readonly IPosClientSettingsProvider _posClientSettingsProvider;

		public InStoreFrontendServiceTransitionService(IAccessKeyLocalStorage accessKeyLocalStorage,
			IInStoreFrontendServiceFactory inStoreFrontendServiceFactory,
			IPosClientSettingsProvider posClientSettingsProvider,
			ILogger<InStoreFrontendServiceTransitionService> logger)
		{
			_accessKeyLocalStorage = accessKeyLocalStorage ?? throw new ArgumentNullException(nameof(accessKeyLocalStorage));
			_inStoreFrontendServiceFactory = inStoreFrontendServiceFactory ?? throw new ArgumentNullException(nameof(inStoreFrontendServiceFactory));
			_posClientSettingsProvider = posClientSettingsProvider ?? throw new ArgumentNullException(nameof(posClientSettingsProvider));
			_logger = logger ?? throw new ArgumentNullException(nameof(logger));
		}

		public void EnsureIsfsAccessKeyExists()
		{
			try
			{
				var accessKey = _accessKeyLocalStorage.GetAccessKey();
				// Any non-null stored key, including one pushed in by hand, is kept and never
				// replaced.
				if (accessKey != null) // Access key has already been retrieved (or manually pushed), so nothing more to do
					return;

				_logger.LogInformation("Access key not found - requesting from ISFS.");

				var isfsService = _inStoreFrontendServiceFactory.CreateService();

				// The factory may not be ready yet. The next call will try again, because no key
				// was saved.
				if (isfsService == null)
					return;

				var settings = _posClientSettingsProvider.GetSettings();

				// For requesting an Access Key, the TerminalNumber must be specified - our terminals are configured in PosClientSettings for this.
				var newAccessKey = isfsService.GetOrCreateAccessKey((int)settings.TerminalNumber);

				_accessKeyLocalStorage.SaveAccessKey(newAccessKey);
				_logger.LogInformation("Access key retrieved successfully.");
			}
			catch (Exception ex)
			{
				// Failures are logged and swallowed, so startup goes on without a key and a later
				// call retries.
				_logger.LogError(ex, "Error retrieving access key.");
			}            
		}

		public void EnsureIsfsConfigurationIsCurrent(EnvironmentInfo environmentInfo)
		{
			// Without a gateway domain nothing changes, and the stored URL and interval are kept.
			if (string.IsNullOrWhiteSpace(environmentInfo?.InStoreGatewayDomainName))
				return;
			    
			// Builds "domain[:port][/path]", trimming leading slashes so the path is joined with
			// exactly one '/'.
			var isfsBaseUrlSb = new StringBuilder(environmentInfo.InStoreGatewayDomainName);

			if (environmentInfo.InStoreFrontendServicePort != null)
				isfsBaseUrlSb.Append($":{environmentInfo.InStoreFrontendServicePort}");

			if (!string.IsNullOrWhiteSpace(environmentInfo.InStoreFrontendServicePath))
				isfsBaseUrlSb.Append("/" + environmentInfo.InStoreFrontendServicePath?.TrimStart('/'));

			var isfsBaseUri = new Uri(isfsBaseUrlSb.ToString());

			var settings = _posClientSettingsProvider.GetSettings();
			Uri persistedIsfsBaseUri = string.IsNullOrEmpty(settings.InStoreFrontendServiceSettings?.Url) ? null : new Uri(settings.InStoreFrontendServiceSettings.Url);

			bool settingsChanged = false;
			// The comparison ignores case, so a URL that differs only in case does not cause a
			// save.
			var isfsUrlResult = Uri.Compare(persistedIsfsBaseUri, isfsBaseUri, UriComponents.AbsoluteUri, UriFormat.SafeUnescaped, StringComparison.OrdinalIgnoreCase);
			if (isfsUrlResult != 0)
			{
				settings.InStoreFrontendServiceSettings.Url = isfsBaseUri.ToString();
				settingsChanged = true;
			}

			// Runs only when heartbeats are enabled, so an interval of 0 or less stays disabled.
			if (settings.InStoreFrontendServiceSettings.HeartbeatIntervalMilliseconds > 0)
			{
				// The flag forces the interval back to 10000ms, even if the stored value is
				// already higher.
				if (environmentInfo.FeatureFlags.TryGetValue("Register.UseOriginalISFSHeartbeatInterval", out var flag) && flag.Value)
				{
					settings.InStoreFrontendServiceSettings.HeartbeatIntervalMilliseconds = 10000;
					settingsChanged = true;
				}
				// Because the heartbeat timeout is applied downstream according to the latest interval, the risk here is mainly
				// of us never sending one, after a transitional bump, in the middle of that lifecycle. Hence the extended timeout.
				else if (settings.InStoreFrontendServiceSettings.HeartbeatIntervalMilliseconds < 60000)
				{
					settings.InStoreFrontendServiceSettings.HeartbeatIntervalMilliseconds = 60000;
					settingsChanged = true;
				}
			}

			// Saves only when something changed, so unchanged settings are not rewritten.
			if (settingsChanged)
				settings.Save();
		}
	}
}
