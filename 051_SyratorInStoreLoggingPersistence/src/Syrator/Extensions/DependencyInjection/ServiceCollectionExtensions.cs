using Amazon.S3;
using Amazon.S3.Transfer;
using Syrator.InStore.Logging.Persistence;
using Syrator.InStore.Logging.Persistence.Data;
using Syrator.InStore.Logging.Persistence.Services;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Syrator.Extensions.DependencyInjection
{
    /// <summary>
    /// ServiceCollection extensions
    /// </summary>
    public static partial class ServiceCollectionExtensions
    {
        /// <summary>
        /// Add S3 Logging Persistence Service
        /// </summary>
        /// <param name="serviceCollection">ServiceCollection</param>
        /// <param name="awsServiceLifetime">
        /// Service lifetime (singleton, transient, scoped) for all the AWS clients created through AWSOptions
        /// (default = <see cref="ServiceLifetime.Singleton"/>).
        /// </param>
        /// <returns>The IServiceCollection for method chaining.</returns>
        public static IServiceCollection AddS3LoggingPersistence(this IServiceCollection serviceCollection, 
            ServiceLifetime awsServiceLifetime = ServiceLifetime.Singleton)
        {
            // Registers IAmazonS3 through AWSOptions from the host configuration; the repository
            // factory resolves this client and wraps it as the proxied upload path.
            serviceCollection.AddAWSService<IAmazonS3>(awsServiceLifetime);
            // Scoped registrations resolve per scope, so each scope gets its own factories and
            // compressor.
            serviceCollection.AddScoped<IS3RepositoryFactory, S3RepositoryFactory>();
            serviceCollection.AddScoped<IS3LoggingPersistenceServiceFactory, S3LoggingPersistenceServiceFactory>();
            serviceCollection.AddScoped<ICompressor, GzipCompressor>(); // if the implementation changes, this should be replaced with a Compression Factory
            // This is a factory method for the IS3EntityKeyGeneratorFactory interface. S3 entity processors can have referances to this factory method.
            // Factory method is injected as parameter (rather than IS3EntityKeyGeneratorFactory) since multiple types will implement IS3ENtityKeyGeneratorFactory.
            serviceCollection.AddTransient<Func<string, IS3EntityKeyGeneratorFactory>>(serviceProvider => (systemName) => new S3EntityKeyGeneratorFactory(systemName));
            // Transient, so every resolution wraps the registered IAmazonS3 in a new
            // TransferUtility.
            serviceCollection.AddTransient<ITransferUtility>(svcPrvdr => new TransferUtility(svcPrvdr.GetRequiredService<IAmazonS3>()));

            // Returned so registrations can be chained.
            return serviceCollection;
        }
    }
}
