/*
 * Builds an AWS client facade on each call. It asks the client provider for an S3 client and a
 * Kinesis client, stops with an exception if either is null, and has dependency injection
 * construct the facade from those two clients plus whatever other services its constructor needs.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.DependencyInjection;

namespace Par.DalneTo.TerminalComponents
{
    internal class AwsClientFacadeFactory : IAwsClientFacadeFactory
    {
        private readonly IAwsClientProvider _clientProvider;
        private readonly IServiceProvider _serviceProvider;

        [ExcludeFromCodeCoverage]
        public AwsClientFacadeFactory(IAwsClientProvider clientProvider, IServiceProvider serviceProvider)
        {
            _clientProvider = clientProvider ?? throw new ArgumentNullException(nameof(clientProvider));
            _serviceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
        }

        public IAwsClientFacade CreateFacade()
        {
            var (amazonS3Client, amazonKinesisClient) = _clientProvider.GetAwsClients();

            if (amazonS3Client == null || amazonKinesisClient == null)
            {
                throw new InvalidOperationException("AWS clients could not be initialized.");
            }

            // ActivatorUtilities matches the supplied Kinesis and S3 clients to constructor
            // parameters by type and resolves every other parameter from the service provider, so
            // the argument order here does not have to match the constructor.
            return ActivatorUtilities.CreateInstance<AwsClientFacade>(_serviceProvider, amazonKinesisClient, amazonS3Client);
        }
    }
}
