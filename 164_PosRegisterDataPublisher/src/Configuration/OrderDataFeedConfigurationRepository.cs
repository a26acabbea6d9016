using System;
using InStoreFrontendService.TerminalClient;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.InStoreClientService.Message;
using Pos.Register.DataPublisher.Interfaces.Order;
using Pos.Utilities;

namespace Pos.Register.DataPublisher.Configuration
{
    /// <summary>
    /// Repository class responsible for retrieving Order data feed settings from the ISFS.
    /// </summary>
    public class OrderDataFeedConfigurationRepository : ComputedBindableBase, IOrderDataFeedConfigurationRepository
    {
        #region Properties

        /// <summary>
        /// The InStore Frontend Service.
        /// </summary>
        public ITerminalInStoreFrontendService TerminalInStoreFrontendService
        {
            // Setting this through SetProperty notifies OrderDataFeedConfigurationService, which
            // starts a configuration load.
            get => _terminalInStoreFrontendService;
            private set => SetProperty(ref _terminalInStoreFrontendService, value);
        }

        #endregion

        #region Members

        private bool _isDisposed;
        private readonly ILogger<IOrderDataFeedConfigurationRepository> _logger;
        private ITerminalInStoreFrontendService _terminalInStoreFrontendService;

        #endregion

        #region Constructors

        /// <summary>
        /// Create a new instance of a <see cref="OrderDataFeedConfigurationRepository"/> to interface with
        /// Order Data Feed Configuration endpoint.
        /// </summary>
        /// <param name="logger">The <see cref="ILogger"/> to log service state.</param>
        public OrderDataFeedConfigurationRepository(ILogger<IOrderDataFeedConfigurationRepository> logger)
        {
            _logger = Guard.ArgumentNotNull(logger, nameof(logger));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the terminal in store frontend service.
        /// </summary>
        /// <param name="terminalInStoreFrontendService">The ISFS service.</param>
        public void Initialize(ITerminalInStoreFrontendService terminalInStoreFrontendService)
        {
            TerminalInStoreFrontendService = terminalInStoreFrontendService;
        }

        /// <summary>
        /// Sends a Order Data Feed Configuration Request to the ISFS and returns the response.
        /// This method blocks the calling thread.
        /// </summary>
        /// <param name="locationId">The terminal's location id.</param>
        /// <returns>The settings from the ISFS.</returns>
        public OrderDataFeedConfiguration LoadConfigurations(Guid locationId)
        {
            // The service is null before Initialize and after Dispose. A null return means no
            // configuration was fetched this time.
            if (_terminalInStoreFrontendService == null)
            {
                _logger.LogError("Attempt was made to acquire data feed configuration while ISFS service was NULL.");
                return null;
            }

            var request = new OrderDataFeedConfigurationRequest(locationId);

            // Runs synchronously on the caller's thread. Exceptions from the ISFS call propagate.
            return _terminalInStoreFrontendService.GetOrderDataFeedConfiguration(request);
        }

        #region Dispose

        private void Dispose(bool isDisposing)
        {
            // Clearing the property raises PropertyChanged. The owning service unsubscribes before
            // calling Dispose, so no load starts.
            if (isDisposing && TerminalInStoreFrontendService != null)
            {
                TerminalInStoreFrontendService = null;
            }
        }

        public void Dispose()
        {
            // Repeated disposal throws ObjectDisposedException after logging.
            if (_isDisposed)
            {
                _logger.LogError("Duplicate disposal of IOrderDataFeedConfigurationRepository attempted.");
                throw new ObjectDisposedException("IOrderDataFeedConfigurationRepository");
            }

            Dispose(true);
            _isDisposed = true;
            GC.SuppressFinalize(this);
        }

        #endregion

        #endregion
    }
}
