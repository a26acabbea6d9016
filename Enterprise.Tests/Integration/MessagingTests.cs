/*
 * Exercises SQS messaging end to end against a loopback SQS service that each test starts on a
 * free port and disposes afterwards. Queues are built from connection strings by
 * ConnectionStringMessageQueueFactory, with one outbound and one inbound queue per queue name. The
 * tests cover several cases: a send followed by a receive that removes or keeps the message,
 * refusal of a queue that does not exist, and a failed send surfacing as MessagingException. They
 * also cover secret masking in display strings and a full request/reply round trip through the
 * messenger, the response monitor and a background answering loop.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using Stubs.Aws;
using Syrator.Messaging.Sqs;
using Syrator.Messaging.Sqs.Client;
using Xunit;

namespace Enterprise.Tests.Integration
{
    /// <summary>SQS queues through the connection-string factory and the request/response messenger, against a loopback SQS.</summary>
    public class MessagingTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own SQS service
        /// and its own queues.
        /// </summary>
        private readonly SqsService _sqs;

        public MessagingTests()
        {
            // Binding port 0 lets the OS choose a free loopback port; the listener is stopped
            // straight away so the SQS service can bind that port itself.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _sqs = new SqsService(port);
        }

        /// <summary>
        /// Runs after each test and shuts down that test's SQS service.
        /// </summary>
        public void Dispose() => _sqs.Dispose();

        public class PriceCheck
        {
            public string Item { get; set; }
            public decimal Price { get; set; }
        }

        /// <summary>
        /// The semicolon-separated key=value string the factory parses: the queue name, the
        /// loopback service URL, fixed test credentials and a region.
        /// </summary>
        private string ConnectionString(string name) =>
            $"Name={name};ServiceUrl={_sqs.ServiceUrl};AccessKey=test;SecretKey=test;RegionEndpoint=us-east-1";

        [Fact]
        public async Task AMessageSentToAQueueIsReceivedAndRemoved()
        {
            // The queue must exist before the factory is asked for it, since the factory refuses a
            // name with no queue behind it.
            _sqs.CreateQueue("store-orders");
            var factory = new ConnectionStringMessageQueueFactory(NullLoggerFactory.Instance);
            var outbound = await factory.CreateOutboundAsync(ConnectionString("store-orders"), MessagingMode.FireAndForget);
            var inbound = await factory.CreateInboundAsync(ConnectionString("store-orders"), MessagingMode.FireAndForget);

            // The attribute set here must come back in the received message's metadata, which
            // shows that attributes travel with the body.
            var sent = Message.Create(new PriceCheck { Item = "burger", Price = 4.5m }).SetMessageAttribute("LocationId", "17");
            await outbound.SendAsync(sent);

            Message received = null;
            // The handler only copies the message out and leaves DeleteMessageFromQueue untouched,
            // so the default handling removes it; the second receive below checks that.
            await inbound.ReceiveAsync(r => { received = r.Message; return Task.CompletedTask; }, TimeSpan.FromSeconds(2));
            Assert.Equal(sent.CorrelationId, received.CorrelationId);
            Assert.Equal("burger", received.GetBody<PriceCheck>().Item);
            Assert.Equal("17", received.MessageMetadata.MessageAttributes["LocationId"]);

            // A second receive with a one-second wait must find nothing; had the first receive
            // left the message, this handler would run and set the flag.
            var again = false;
            await inbound.ReceiveAsync(r => { again = true; return Task.CompletedTask; }, TimeSpan.FromSeconds(1));
            Assert.False(again);
        }

        [Fact]
        public async Task AMessageTheReceiverKeepsStaysOnTheQueue()
        {
            _sqs.CreateQueue("kept");
            var factory = new ConnectionStringMessageQueueFactory(NullLoggerFactory.Instance);
            var queue = await factory.CreateInboundAsync(ConnectionString("kept"), MessagingMode.FireAndForget);
            await (await factory.CreateOutboundAsync(ConnectionString("kept"), MessagingMode.FireAndForget)).SendAsync(Message.Create(new PriceCheck { Item = "shake" }));

            // Setting DeleteMessageFromQueue to false keeps the message, so the queue count stays
            // at 1 after the handler returns.
            await queue.ReceiveAsync(r => { r.DeleteMessageFromQueue = false; return Task.CompletedTask; }, TimeSpan.FromSeconds(2));

            Assert.Equal(1, _sqs.Count("kept"));
        }

        [Fact]
        public async Task AQueueThatDoesNotExistIsRefused()
        {
            var factory = new ConnectionStringMessageQueueFactory(NullLoggerFactory.Instance);
            // No queue named missing was created, so building an outbound queue for it fails with
            // InvalidOperationException.
            await Assert.ThrowsAsync<InvalidOperationException>(() => factory.CreateOutboundAsync(ConnectionString("missing"), MessagingMode.FireAndForget));
        }

        [Fact]
        public async Task ASendThatFailsAtTheQueueIsAMessagingError()
        {
            var replyUrl = _sqs.CreateQueue("till-replies");
            _sqs.CreateQueue("till-requests");
            var factory = new ConnectionStringMessageQueueFactory(NullLoggerFactory.Instance);
            var requests = await factory.CreateInboundAsync(ConnectionString("till-requests"), MessagingMode.RequestReply);
            // A request/reply inbound queue hands back a queue for the reply address a message
            // carries; here that address is the URL CreateQueue returned for the reply queue.
            var replies = await requests.GetReplyQueueAsync(Message.Create(new PriceCheck()).SetReplyAddress(replyUrl));
            // Deleting the reply queue first makes the later send fail at the service, and that
            // failure must surface as MessagingException.
            await replies.DeleteQueueAsync();

            await Assert.ThrowsAsync<MessagingException>(() => replies.SendAsync(Message.Create(new PriceCheck { Item = "fries" })));
        }

        [Fact]
        public void TheDisplayStringMasksShortSecretsToo()
        {
            // The access key keeps its first five characters followed by five asterisks. The
            // secret key and session token always become ten asterisks, so a three-character
            // secret's length is not shown by its mask.
            var builder = new MessageQueueConnectionStringBuilder("Name=q;AccessKey=AKIA1234567;SecretKey=abc;SessionToken=tok");

            Assert.Equal("Name=q;AccessKey=AKIA1*****;SecretKey=**********;SessionToken=**********", builder.ToDisplayString());
        }

        [Fact]
        public async Task ARequestIsAnsweredThroughTheMessenger()
        {
            _sqs.CreateQueue("price-requests");
            _sqs.CreateQueue("price-replies");
            var factory = new ConnectionStringMessageQueueFactory(NullLoggerFactory.Instance);
            // The providers wrap delegates that build the queues; the messenger sends on the
            // request queue and the monitor listens on the reply queue.
            var requests = new DelegateMessageQueueProvider(() => factory.CreateOutboundAsync(ConnectionString("price-requests"), MessagingMode.RequestReply));
            var replies = new DelegateMessageQueueProvider(() => factory.CreateInboundAsync(ConnectionString("price-replies"), MessagingMode.RequestReply));
            var monitor = new ResponseQueueMonitor(replies, NullLogger<ResponseQueueMonitor>.Instance);
            var messenger = new RequestResponseMessenger(requests, monitor, NullLogger<RequestResponseMessenger>.Instance);

            // The priced side: takes the request and answers on the reply queue it names.
            var server = await factory.CreateInboundAsync(ConnectionString("price-requests"), MessagingMode.RequestReply);
            // Answers on a background task. It makes up to ten receives of one second each and
            // stops after the first one that handles a request, so it gives up after about ten
            // seconds if no request arrives.
            var answering = Task.Run(async () =>
            {
                for (var i = 0; i < 10; i++)
                {
                    var done = false;
                    await server.ReceiveAsync(async r =>
                    {
                        var question = r.Message.GetBody<PriceCheck>();
                        // The reply copies the request's correlation id, so the reply can be
                        // matched to the request that is waiting for it.
                        var reply = Message.Create(new PriceCheck { Item = question.Item, Price = 3.25m }).SetCorrelationId(r.Message.CorrelationId);
                        // The reply goes to the queue named by the reply address the request
                        // carries, not to a queue chosen by the test.
                        await (await server.GetReplyQueueAsync(r.Message)).SendAsync(reply);
                        done = true;
                    }, TimeSpan.FromSeconds(1));
                    if (done) return;
                }
            });

            // Waits up to twenty seconds for the answer, longer than the answering loop's ten
            // one-second receives.
            var answer = await messenger.SendAndReceiveAsync(Message.Create(new PriceCheck { Item = "fries" }), TimeSpan.FromSeconds(20));
            // Awaiting the answering task rethrows any exception it hit.
            await answering;

            Assert.NotNull(answer);
            Assert.Equal("fries", answer.GetBody<PriceCheck>().Item);
            Assert.Equal(3.25m, answer.GetBody<PriceCheck>().Price);
            monitor.Dispose();
        }
    }
}
