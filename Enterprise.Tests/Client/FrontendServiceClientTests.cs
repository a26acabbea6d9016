/*
 * Drives the terminal's frontend-service client end to end against a loopback HTTP service that is
 * created fresh for every test. Each test first gets an authorization token by signing with the
 * terminal's access key and stores it in the shared options. It then runs request handlers, or the
 * terminal service built from those options, and checks both the replies and what the service
 * recorded. The options tie the client to the service's location and to terminal 3, the identity
 * the service was given with the same key. Handler arguments carry a mapper limited to the
 * profiles each test passes in, so a handler whose reply needs mapping must be given its profile.
 */
using System;
using System.Linq;
using System.Text;
using AutoMapper;
using InStoreFrontendService.Client;
using InStoreFrontendService.Client.RequestHandlers;
using InStoreFrontendService.Client.Services;
using InStoreFrontendService.TerminalClient;
using InStoreFrontendService.TerminalClient.Mapping;
using InStoreFrontendService.TerminalClient.RequestHandlers;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using Pos;
using Pos.Auditing;
using Pos.Exceptions;
using Pos.Groups;
using Pos.InStoreClientService.Exceptions;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientServiceProxy;
using Stubs.InStoreFrontendService;
using Xunit;

namespace Enterprise.Tests.Client
{
    /// <summary>
    /// A terminal authenticates with an HMAC-signed request (117) and then posts a heartbeat and
    /// reads its group id through 119's handlers, against the loopback frontend service.
    /// </summary>
    public class FrontendServiceClientTests : IDisposable
    {
        /// <summary>
        /// The service and the signer get the same bytes, so a signature verifies only with this
        /// key; WrongKeyOrNoTokenIsRefused signs with other bytes to show the refusal.
        /// </summary>
        private static readonly byte[] AccessKey = Encoding.UTF8.GetBytes("terminal-3-access-key");
        private readonly Guid _locationId = Guid.NewGuid();
        private readonly Guid _groupId = Guid.NewGuid();
        private readonly InStoreFrontendServiceStandIn _service;
        private readonly HttpInStoreFrontendServiceOptions _options;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own service, ids and
        /// options, and Dispose shuts that service down afterwards.
        /// </summary>
        public FrontendServiceClientTests()
        {
            _service = new InStoreFrontendServiceStandIn(_locationId, _groupId, "terminal-3", AccessKey);
            var settings = new InStoreFrontendServiceSettings { Url = _service.Url };
            // TerminalId 3 matches the terminal-3 identity that the service and the signer use.
            // The timeout comes from the settings object, of which only Url is set.
            _options = new HttpInStoreFrontendServiceOptions
            {
                BaseUrl = settings.Url,
                LocationId = _locationId,
                TerminalId = 3,
                Timeout = TimeSpan.FromMilliseconds(settings.TimeoutMilliseconds),
                Version = "1.0"
            };
        }

        public void Dispose() => _service.Dispose();

        /// <summary>
        /// Signs the authentication request as terminal-3 with the given key and returns the token
        /// the service issues. A key the service doesn't hold makes this throw
        /// InStoreFrontendServiceException.
        /// </summary>
        private string Authenticate(byte[] key) =>
            new InStoreFrontendServiceAuthenticator(_options, key, new HmacRequestSigner("terminal-3", NullLogger<HmacRequestSigner>.Instance)).Authenticate();

        /// <summary>
        /// Builds handler arguments from _options as they stand, so tests set AuthorizationToken
        /// before calling this. The mapper is replaced by one holding only the given profiles, and
        /// none are needed for handlers whose replies need no mapping.
        /// </summary>
        private TerminalRequestHandlerArgs<T> Args<T>(T request, params Profile[] profiles)
        {
            var args = new RequestHandlerArgsBuilder().BuildArgs<TerminalRequestHandlerArgs<T>, T>(request, _options, NullLogger.Instance);
            args.Mapper = new ProfileMapper(profiles);
            return args;
        }

        [Fact]
        public void SignedTerminalPostsHeartbeatAndReadsGroupId()
        {
            _options.AuthorizationToken = Authenticate(AccessKey);
            // A freshly issued token must not already be expired by the system clock.
            Assert.False(new AuthorizationToken(new SystemClock(), _options.AuthorizationToken).IsExpired);

            new PostHeartbeartHandler(Args(new PostHeartbeatRequest(TimeSpan.FromSeconds(90)))).Execute();
            var reply = new GetGroupIdHandler(Args(new GetGroupIdRequest { LocationId = _locationId })).Execute();

            // The 90-second interval is recorded under terminal 3 as TimeSpan's standard text: 1
            // minute 30 seconds gives 00:01:30.
            Assert.Equal(new[] { (3, "00:01:30") }, _service.Heartbeats.Select(h => (h.Key, h.Value)));
            Assert.Equal(_groupId, reply.GroupId);
        }

        [Fact]
        public void LocationSettingsAreReadWhenNewerThanTheTerminalsVersion()
        {
            _service.LocationSettingsXml = Syrator.Foundation.XmlSerializer.WriteObject("LocationSettings", new Pos.Settings.LocationSettings { FormatVersion = Pos.Settings.LocationSettings.CurrentFormatVersion });
            // The service holds settings of version 5, serialized with the current format version.
            _service.LocationSettingsVersion = 5;
            _options.AuthorizationToken = Authenticate(AccessKey);
            Pos.Settings.LocationSettings Get(int version) => new GetLocationSettingsHandler(Args(new GetLocationSettingsRequest(Guid.Empty, version))).Execute();

            // Version 4 is older than the service's 5, so the full settings come back with the
            // location id, the group as parent and the location's name.
            var settings = Get(4);

            Assert.Equal((5, _locationId, _groupId, "Main Street"), (settings.Version, settings.Id, settings.ParentId, settings.GroupLocationName));
            Assert.Equal(Pos.Settings.LocationSettings.CurrentFormatVersion, settings.FormatVersion);
            // Asking with the service's own version 5 returns null, because nothing is newer.
            Assert.Null(Get(5));
        }

        [Fact]
        public void WrongKeyOrNoTokenIsRefused()
        {
            // A wrong key fails at authentication, so no token is ever stored in _options.
            Assert.Throws<InStoreFrontendServiceException>(() => Authenticate(Encoding.UTF8.GetBytes("another key")));
            // Without a token the heartbeat is refused with an Unauthorized message, and nothing
            // reaches the service's heartbeat record.
            var e = Assert.Throws<InStoreFrontendServiceException>(() =>
                new PostHeartbeartHandler(Args(new PostHeartbeatRequest(TimeSpan.FromSeconds(90)))).Execute());
            Assert.Contains("Unauthorized", e.Message);
            Assert.Empty(_service.Heartbeats);
        }

        [Fact]
        public void PromotionCodeIsRedeemedOnceThenReportsWhereAndWhen()
        {
            _service.AddPromotionCode("SAVE10");
            _options.AuthorizationToken = Authenticate(AccessKey);
            void Redeem(string code) => new RedeemSingleUsePromotionCodeHandler(Args(
                new RedeemSingleUsePromotionCodeRequest(code, 42, SingleUsePromotionProcessor.Syrator, 7, null), new SingleUsePromotionProfile())).Execute();

            Redeem("SAVE10");
            // The first redemption succeeds. Redeeming the same code again throws with the
            // location's name and the redemption time, which the service reports as today.
            var again = Assert.Throws<SingleUsePromotionCodeAlreadyRedeemedException>(() => Redeem("SAVE10"));
            Assert.Equal("Main Street", again.LocationName);
            Assert.Equal(DateTime.Today, again.Time);
            // A code the service never registered throws a different exception, so callers can
            // tell an unknown code from a used one.
            Assert.Throws<SingleUsePromotionCodeNotFoundException>(() => Redeem("NOPE"));
        }

        [Fact]
        public void EmployeeSnapshotUpdateIsSortedByIdForTheBusinessDateAsked()
        {
            // Employees arrive as 9 then 4 and jobs as 2 then 1, out of order, so the assertions
            // show that the reply sorts them by id.
            _service.EmployeeSnapshot = JObject.FromObject(new
            {
                Employees = new[] { new { Id = 9, DisplayName = "Ann", CardNumber = "AQI=" }, new { Id = 4, DisplayName = "Bo", CardNumber = "" } },
                Jobs = new[] { new { Id = 2, Name = "Cook" }, new { Id = 1, Name = "Server" } }
            });
            _options.AuthorizationToken = Authenticate(AccessKey);
            UpdateEmployeeSnapshotReply Update(DateTime? date) => new UpdateEmployeeSnapshotHandler(Args(
                new UpdateEmployeeSnapshotRequest(date), new EmployeeDataProfile(), new EmployeeSnapshotProfile())).Execute();

            var reply = Update(new DateTime(2026, 12, 13));
            // A call without a business date is still recorded, as an empty string, next to the
            // dated call's year-month-day text.
            Update(null);

            Assert.Equal(new[] { "2026-12-13", "" }, _service.SnapshotUpdates);
            Assert.Equal(new[] { 4, 9 }, reply.Employees.Keys);
            // The card number is sent as text and comes back as a byte array, so the mapping
            // profiles convert it.
            Assert.Equal(new byte[] { 1, 2 }, reply.Employees[9].CardNumber);
            Assert.Equal(new[] { 1, 2 }, reply.Jobs.Keys);
            // LastModified is set when the reply is built, so it falls within the last minute.
            Assert.True(reply.LastModified > DateTime.UtcNow.AddMinutes(-1));
        }

        [Fact]
        public void ImageIsFetchedByIdAndAnUnknownOneIsNull()
        {
            // The creation time carries a UTC−5 offset. The reply must give the same instant in
            // UTC, so 9:30 becomes 14:30.
            var created = new DateTimeOffset(2026, 12, 1, 9, 30, 0, TimeSpan.FromHours(-5));
            _service.Images[12] = JObject.FromObject(new { Id = 12, Name = "logo", Version = 3, ImageBytes = new byte[] { 7, 8 }, CreatedTime = created });
            _options.AuthorizationToken = Authenticate(AccessKey);
            GetImageReply Get(int id) => new GetImageHandler(Args(new GetImageRequest(id, 3), new MediaProfile())).Execute();

            var image = Get(12).RequestResult;

            Assert.Equal(("logo", 3, created.UtcDateTime), (image.Name, image.Version, image.CreatedTime));
            Assert.Equal(new byte[] { 7, 8 }, image.Bytes);
            // An unknown id gives a reply whose result is null rather than an exception.
            Assert.Null(Get(13).RequestResult);
        }

        [Fact]
        public void TerminalBeginsItsSessionOnceThroughTheTerminalService()
        {
            // Registers terminal number 3 on the service under terminal id 103.
            _service.Terminals[3] = 103;
            _options.AuthorizationToken = Authenticate(AccessKey);
            var terminal = new TerminalHttpInStoreFrontendService(_options, NullLoggerFactory.Instance);
            Pos.InStoreClientService.Data.BeginSessionResult Begin(Guid client, short number) =>
                terminal.BeginSession(new BeginSessionRequest { ClientInstanceId = client, TerminalNumber = number });

            var session = Begin(Guid.NewGuid(), 3);

            // The session reports the registered id 103, not the terminal number, and gives the
            // server time in UTC.
            Assert.Equal((103, ServerType.InStoreApi, DateTimeKind.Utc), (session.TerminalId, session.ServerType, session.ServerTime.Kind));
            // A second client starting a session for the same number is refused as a duplicate.
            // Number 4 was never registered, so it is refused as invalid.
            Assert.Throws<DuplicateClientException>(() => Begin(Guid.NewGuid(), 3));
            Assert.Throws<InvalidTerminalException>(() => Begin(Guid.NewGuid(), 4));
        }

        [Fact]
        public void CardAuditsArePostedByKindWithTheirMerchantAccount()
        {
            _options.AuthorizationToken = Authenticate(AccessKey);
            var terminal = new TerminalHttpInStoreFrontendService(_options, NullLoggerFactory.Instance);

            // All three audits go out in one post. The service files credit and gift card audits
            // in separate lists, and the assertions read those lists.
            terminal.AddAudits(new AddAuditsRequest(new System.Collections.Generic.List<Audit>
            {
                new CreditCardAudit { AccountType = Syrator.Credit.MerchantAccountType.ECommerce, Amount = 12.5m, CardNumber = "1111", CardHolderName = "Pat", OrderId = 7 },
                new GiftCardAudit { Amount = 5m, CardNumber = "2222", OrderId = 7 },
                new SecurityAudit { Details = "Drawer opened" }
            }));

            var posted = Assert.Single(_service.Audits);
            var credit = (JObject)Assert.Single(posted["CreditCardAudits"]);
            // The merchant account type is posted as its numeric enum value.
            Assert.Equal(("1111", 12.5m, "Pat", 1), ((string)credit["CardNumber"], (decimal)credit["Amount"], (string)credit["CardHolderName"], (int)credit["MerchantAccountType"]));
            Assert.Equal("2222", (string)Assert.Single(posted["GiftCardAudits"])["CardNumber"]);
        }

        [Fact]
        public void AlertsAreReadWithTheSettingsOfTheirTypeAndNoneIsEmpty()
        {
            _options.AuthorizationToken = Authenticate(AccessKey);
            var terminal = new TerminalHttpInStoreFrontendService(_options, NullLoggerFactory.Instance);
            // Before any alert is configured the service returns an empty collection rather than
            // null.
            Assert.Empty(terminal.GetAlertConfiguration(new AlertConfigurationRequest(_locationId)));

            // Alerts are keyed by id, and the lowercase type field decides which settings class
            // each one is read into.
            _service.Alerts = JObject.FromObject(new System.Collections.Generic.Dictionary<int, object>
            {
                [5] = new { Id = 5, Name = "Drawer", type = 1, Active = true, Settings = new { AlertInterval = 15, Value = 300m } },
                [6] = new { Id = 6, Name = "Voids", type = 6, Active = true, Settings = new { AlertInterval = 30 } }
            });
            var alerts = terminal.GetAlertConfiguration(new AlertConfigurationRequest(_locationId));

            // Type 1 is read as cash-in-drawer settings with its interval and value, and type 6 as
            // void-amount settings.
            var drawer = Assert.IsType<Pos.Alerting.CashInDrawerAlertSettings>(alerts[5].Settings);
            Assert.Equal((15, 300m, "Drawer"), (drawer.AlertInterval, drawer.Value, alerts[5].Name));
            Assert.IsType<Pos.Alerting.VoidAmountAlertSettings>(alerts[6].Settings);
        }

        /// <summary>The terminal's mapper with only the profiles a test's handlers use; its full
        /// mapper (SyratorMapper) waits on 119's other profiles.</summary>
        private class ProfileMapper : InStoreFrontendService.TerminalClient.Services.IMapper
        {
            /// <summary>
            /// Builds one configuration from the given profiles; with none, it maps nothing.
            /// </summary>
            public ProfileMapper(Profile[] profiles) =>
                MapperConfiguration = new MapperConfiguration(c => { foreach (var p in profiles) c.AddProfile(p); });

            public MapperConfiguration MapperConfiguration { get; }
            /// <summary>
            /// Creates a new mapper from the shared configuration on every call.
            /// </summary>
            public T Map<T>(object source) => MapperConfiguration.CreateMapper().Map<T>(source);
        }
    }
}
