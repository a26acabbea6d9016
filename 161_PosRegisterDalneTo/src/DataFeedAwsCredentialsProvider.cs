/*
 * Fetches temporary AWS credentials for this store location from the in-store frontend service
 * client and converts them into the data feed's AwsCredentials type. The client is not passed to
 * the constructor; it is injected later through SetInStoreFrontendServiceClient, and until that
 * call every request logs a warning and returns null. Any failure, including a null response or an
 * exception from the service, also comes back as null instead of throwing.
 */
using InStoreFrontendService.TerminalClient;
using Microsoft.Extensions.Logging;
using Par.DalneTo.TerminalComponents;
using Pos.InStoreClientService.Message;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Pos.Register.DalneTo
{
    internal class DataFeedAwsCredentialsProvider : IDataFeedAwsCredentialsProvider, IInStoreFrontendServiceDependent
    {
        private ITerminalInStoreFrontendService? _isfsClient;
        /// <summary>
        /// Read from the state provider once, at construction, so every request uses the location
        /// known at that time.
        /// </summary>
        private readonly Guid _locationId;
        private readonly ILogger<DataFeedAwsCredentialsProvider> _logger;

        [ExcludeFromCodeCoverage]
        public DataFeedAwsCredentialsProvider(IRegisterStateProvider stateProvider, ILogger<DataFeedAwsCredentialsProvider> logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _locationId = (stateProvider ?? throw new ArgumentNullException(nameof(stateProvider))).LocationId;
        }

        public AwsCredentials? GetAwsCredentials()
        {
            if (_isfsClient is null)
            {
                _logger.LogWarning("ISFS client is not set.");
                return null;
            }

            // The client null check sits before this try, so only the service call and the
            // conversion are guarded.
            try
            {
                var credentials = _isfsClient.GetAssumedAwsCredentials(new AssumedAwsCredentialsRequest(_locationId));

                if (credentials is null)
                {
                    _logger.LogWarning("The ISFS did not return assumed AWS credentials.");
                    return null;
                }

                return new AwsCredentials(credentials.AccessKey, credentials.SecretKey, credentials.SessionToken, credentials.ExpirationTime);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error retrieving assumed AWS credentials from the ISFS.");
                return null;
            }
        }

        public void SetInStoreFrontendServiceClient(ITerminalInStoreFrontendService client)
        {
            _isfsClient = client;
        }
    }
}
