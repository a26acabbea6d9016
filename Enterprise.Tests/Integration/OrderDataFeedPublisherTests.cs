/*
 * Checks that publishing one order does two things against loopback services. It writes the order
 * as JSON to an S3 bucket under a key built from the location, business date and order id, and it
 * puts a record naming that key and the order id on a Kinesis stream. The publisher is resolved
 * from a service collection configured through options, with the AWS client provider replaced by
 * one that returns clients pointed at the loopback services.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Amazon;
using Amazon.Kinesis;
using Amazon.Runtime;
using Amazon.S3;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Par.Banzai.DalneTo.Contracts;
using Par.Banzai.DalneTo.Publisher;
using Par.Extensions.DependencyInjection;
using Stubs.Kinesis;
using Stubs.S3;
using Xunit;

namespace Enterprise.Tests.Integration
{
    /// <summary>The order data feed publisher (121): each order to S3, a record naming it to Kinesis.</summary>
    public class OrderDataFeedPublisherTests
    {
        /// <summary>The clients for the loopback S3 and Kinesis (the provider the publisher registers builds them for a region).</summary>
        private sealed class LoopbackClients : IAwsClientProvider
        {
            /// <summary>
            /// Set by the test before the provider is registered; GetAwsClients returns these two
            /// instances as they are.
            /// </summary>
            public IAmazonS3 S3;
            public IAmazonKinesis Kinesis;
            public (IAmazonS3 AmazonS3Client, IAmazonKinesis AmazonKinesisClient) GetAwsClients() => (S3, Kinesis);
        }

        [Fact]
        public async Task AnOrderGoesToS3AndARecordNamingItToTheStream()
        {
            var locationId = Guid.NewGuid();
            using (var s3 = new S3StandIn())
            using (var kinesis = new KinesisService())
            {
                // ForcePathStyle puts the bucket name in the URL path instead of the host name, so
                // requests reach the loopback S3 URL.
                var clients = new LoopbackClients
                {
                    S3 = new AmazonS3Client(new BasicAWSCredentials("key", "secret"), new AmazonS3Config { ServiceURL = s3.ServiceUrl, ForcePathStyle = true }),
                    Kinesis = new AmazonKinesisClient("key", "secret", new AmazonKinesisConfig { ServiceURL = kinesis.ServiceUrl }),
                };
                // The client provider is registered after AddOrderDataFeedPublisher, and the last
                // registration of a service wins when a single instance is resolved, so the
                // publisher gets the loopback clients.
                var publisher = new ServiceCollection()
                    .AddLogging()
                    .Configure<OrderDataFeedPublisherOptions>(o =>
                    {
                        o.AwsCredentialsProvider = () => new AwsCredentials { AccessKey = "key", SecretKey = "secret" };
                        // A fixed business date makes the year/month/day part of the S3 key
                        // predictable.
                        o.BusinessDateProvider = () => new DateTime(2026, 12, 13);
                        o.KinesisStreamName = "orders";
                        o.LocationId = locationId;
                        o.Region = RegionEndpoint.USEast1;
                        o.S3BucketName = "feed";
                    })
                    .AddOrderDataFeedPublisher()
                    .AddSingleton<IAwsClientProvider>(clients)
                    .BuildServiceProvider()
                    .GetRequiredService<IOrderDataFeedPublisher>();
                var order = new Order { Id = Guid.NewGuid(), ExternalId = 42, Total = 12.5m };

                var result = await publisher.PublishOrdersAsync(new PublishOrdersRequest { Entries = { new PublishOrderEntry { Order = order } } });

                Assert.Equal(PublishOrdersResultStatus.Success, result.Status);
                // The location id and the order id use the N format (32 hex digits, no hyphens)
                // and sit on either side of the business date, written as year/month/day.
                var key = $"/{locationId:N}/2026/12/13/{order.Id:N}";
                // EndsWith allows for anything the publisher puts before the key; Single fails if
                // no object matches or if more than one does.
                var stored = s3.Objects.Single(i => i.Key.EndsWith(key));
                Assert.Equal(42, (long)JObject.Parse(Encoding.UTF8.GetString(stored.Value))["externalId"]);
                // Take removes the stream's next record; its message must name the same S3 key and
                // order id as the stored object.
                var record = JObject.Parse(Encoding.UTF8.GetString(kinesis.Streams["orders"].Take()));
                Assert.Equal(key, (string)record["message"]["s3ObjectKey"]);
                Assert.Equal(order.Id, (Guid)record["message"]["orderId"]);
            }
        }
    }
}
