/*
 * Registers SQS messaging for dependency injection: the AWS SNS and SQS clients, the address cache
 * and provider, the queue factories, a JSON serializer and a request builder, all but the clients
 * as singletons, so every consumer shares one address cache.
 */
using Amazon.SimpleNotificationService;
using Amazon.SQS;
using Syrator.Messaging.Sqs;
using Syrator.Messaging.Sqs.Serialization;
using Microsoft.Extensions.DependencyInjection;

namespace Syrator.Extensions.DependencyInjection
{
    public static partial class ServiceCollectionExtensions
    {
        public static IServiceCollection AddSyratorSqsMessaging(this IServiceCollection services)
        {
            // AddOptions lets MessageQueueAddressCache receive
            // IOptions<MessageQueueAddressCacheOptions>, which gives the one-minute lifetime
            // unless configured.
            return services
                .AddOptions()
                .AddAWSService<IAmazonSimpleNotificationService>()
                .AddAWSService<IAmazonSQS>()
                .AddSingleton<IMessageQueueAddressCache, MessageQueueAddressCache>()
                .AddSingleton<IMessageQueueAddressProvider, MessageQueueAddressProvider>()
                .AddSingleton<IMessageQueueTransportFactory, MessageQueueTransportFactory>()
                .AddSingleton<IMessageQueueFactory, MessageQueueFactory>()
                .AddSingleton<IMessageSerializer>(new JsonMessageSerializer() { CompressionThresholdBytes = 200000 }) //200KB
                .AddSingleton<IRequestBuilder, RequestBuilder>();
        }
    }
}
