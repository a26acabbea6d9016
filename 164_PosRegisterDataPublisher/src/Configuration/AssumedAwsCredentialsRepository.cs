/*
 * Wraps an in-store frontend service client that is handed in later through Initialize, and uses
 * it to request assumed AWS credentials for a location. The client is assigned through
 * SetProperty, so a PropertyChanged notification can reach subscribers such as the credentials
 * service, which starts fetching when it sees it. Before Initialize has run, or after Dispose has
 * cleared the client, a credentials request logs an error and returns null instead of calling out.
 * Dispose may run once; a second call throws ObjectDisposedException.
 */
using System;
using Syrator.InStoreFrontendService.Contracts;
using InStoreFrontendService.TerminalClient;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.InStoreClientService.Message;
using Pos.Register.DataPublisher.Interfaces;
using Pos.Utilities;

namespace Pos.Register.DataPublisher.Configuration
{
    /// <summary>
    /// Repository class responsible for communicating with the ISFS endpoint.
    /// </summary>
    public class AssumedAwsCredentialsRepository : ComputedBindableBase, IAssumedAwsCredentialsRepository
    {
        #region Members

        /// <summary>
        /// Null until Initialize supplies it and null again after Dispose; GetAssumedAwsCredentials
        /// reads this field directly.
        /// </summary>
        private ITerminalInStoreFrontendService _inStoreFrontendService;
        private bool _isDisposed;
        private readonly ILogger<IAssumedAwsCredentialsRepository> _logger;

        #endregion

        #region Properties

        /// <summary>
        /// The <see cref="ITerminalInStoreFrontendService"/> to interact with the endpoint.
        /// </summary>
        public ITerminalInStoreFrontendService InStoreFrontendService 
        { 
            get => _inStoreFrontendService;
            // The setter is private so only Initialize and Dispose change the client, and both go
            // through the notifying setter.
            private set => SetProperty(ref _inStoreFrontendService, value);
        }
        #endregion

        #region Constructor

        public AssumedAwsCredentialsRepository(ILogger<IAssumedAwsCredentialsRepository> logger)
        {
            // The logger has to be present because both the missing-client path and the
            // double-dispose path write to it.
            _logger = Guard.ArgumentNotNull(logger, nameof(logger));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Retrieves the credentials from the ISFS endpoint.
        /// </summary>
        /// <param name="locationId">The terminals locationId</param>
        /// <returns><see cref="AwsCredentials"/></returns>
        public AwsCredentials GetAssumedAwsCredentials(Guid locationId)
        {
            // Returning null instead of throwing lets the caller's null check treat the call as
            // having nothing to store.
            if (_inStoreFrontendService == null)
            {
                _logger.LogError("Attempt was made to acquire AWS credentials while ISFS service was NULL.");
                return null;
            }

            // The request carries only the location id, and the result of the client call is
            // returned as is; any exception the client throws reaches the caller.
            var request = new AssumedAwsCredentialsRequest(locationId);
            return _inStoreFrontendService.GetAssumedAwsCredentials(request);
        }

        /// <summary>
        /// Set the <see cref="ITerminalInStoreFrontendService"/>.
        /// </summary>
        /// <param name="inStoreFrontendService"><paramref name="inStoreFrontendService"/></param>
        public void Initialize(ITerminalInStoreFrontendService inStoreFrontendService)
        {
            InStoreFrontendService = inStoreFrontendService;
        }

        private void Dispose(bool isDisposing)
        {
            // This only drops the reference and does not dispose the client, which was handed in
            // from outside through Initialize.
            if (isDisposing && InStoreFrontendService != null)
            {
                InStoreFrontendService = null;
            }
        }

        public void Dispose()
        {
            // A repeated Dispose is logged and then rejected with an exception instead of being
            // ignored.
            if (_isDisposed)
            {
                _logger.LogError("Duplicate disposal of IAssumedAwsCredentialsRepository attempted.");
                throw new ObjectDisposedException("IAssumedAwsCredentialsRepository");
            }

            Dispose(true);
            _isDisposed = true;
            GC.SuppressFinalize(this);
        }
        
        #endregion
    }
}
