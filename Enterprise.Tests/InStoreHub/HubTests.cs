/*
 * Tests the in-store hub, run as a separate process through HubProcess: HTTP calls come in on one
 * side, and a register played by an MQTT client answers them on the other. Register installs a
 * handler that receives the resource name and JSON payload of each forwarded request and returns
 * an ApiResponse, or null to stay silent. Send makes the HTTP call and returns the response.
 * HubTests shares one hub across its tests through a class fixture, while the classes for a hub
 * without a register and for the report each start their own, because each needs a hub in a state
 * the shared one cannot offer.
 */
using System.Net;
using System.Text.Json;
using InStore.CommunicationHub.Common.InstoreAPI;
using Microsoft.Data.Sqlite;
using MQTTnet;
using Xunit;

namespace Enterprise.Tests.InStoreHub;

/// <summary>Login and the register calls carried over MQTT, through the running hub.</summary>
public class HubTests : IClassFixture<HubTests.Hub>
{
    /// <summary>
    /// Started once for all tests in HubTests and disposed after the last one; the bridge timeout
    /// argument bounds how long the hub waits for a register's answer, which the gateway timeout
    /// test relies on.
    /// </summary>
    public sealed class Hub : IDisposable
    {
        public HubProcess Process { get; } = new HubProcess("--MqttOptions:BridgeTimeout=3000");
        public void Dispose() => Process.Dispose();
    }

    private readonly HubProcess _hub;

    public HubTests(Hub hub) => _hub = hub.Process;

    [Fact]
    public async Task LoginGivesATokenThatOpensTheApi()
    {
        var request = new HttpRequestMessage(HttpMethod.Get, "/v1/ping/testauth");
        // The token from login goes in a Bearer header; the same path without it must be refused,
        // which shows the route is protected.
        request.Headers.Authorization = new("Bearer", await _hub.Token());
        Assert.Equal(HttpStatusCode.OK, (await _hub.Http.SendAsync(request)).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await _hub.Http.GetAsync("/v1/ping/testauth")).StatusCode);
    }

    [Fact]
    public async Task LoginWithAnotherPasswordIsRefused()
    {
        Assert.Equal(HttpStatusCode.Unauthorized, (await _hub.LogIn("wrong")).StatusCode);
    }

    [Fact]
    public async Task OrderGoesToTheRegisterAndItsAnswerComesBack()
    {
        string? order = null;
        using var register = await _hub.Register((resource, payload) =>
        {
            // The order body reaches the register unchanged, as the string in the payload's Order
            // property.
            order = payload.GetProperty("Order").GetString();
            // Every handler copies the request's RequestId into its answer.
            return new ApiResponse(payload.GetProperty("RequestId").GetString(), StatusCode.Ok, data: new OrderResponse { OrderId = "OrderId-42" });
        });

        var response = await _hub.Send(HttpMethod.Post, "/register/v1/order", "{\"Items\":[]}");

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        // The HTTP answer uses the camel-case orderId, although the register's data names it
        // OrderId.
        Assert.Equal("OrderId-42", JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.GetProperty("orderId").GetString());
        Assert.Equal("{\"Items\":[]}", order);
    }

    [Fact]
    public async Task OrderAnswerWhoseDataDoesNotStartWithItsTypeIsRefusedAndTheHubRunsOn()
    {
        // The edit strips the type marker only from the serialized order answer, because only that
        // text matches; the settings answer passes intact.
        using var register = await _hub.Register((resource, payload) => resource == "Settings"
                ? new ApiResponse(payload.GetProperty("RequestId").GetString(), StatusCode.Ok, data: new SettingsResponse<List<string>> { Entity = [] })
                : new ApiResponse(payload.GetProperty("RequestId").GetString(), StatusCode.Ok, data: new OrderResponse { OrderId = "OrderId-42" }),
            edit: json => json.Replace("{\"Type\":\"OrderResponse\",", "{"));
        // A settings call that succeeds first shows the register is answering, so the single order
        // call below, which is not retried, meets a live register.
        Assert.Equal(HttpStatusCode.OK, (await _hub.Send(HttpMethod.Get, "/register/v1/settings?entity=Items")).StatusCode);

        var response = await _hub.Send(HttpMethod.Post, "/register/v1/order", "{}", retry: false);

        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
        Assert.Contains("InvalidServerResponse", await response.Content.ReadAsStringAsync());
        // The hub still answers ping after the bad answer, so refusing it did not bring the hub
        // down.
        Assert.Equal(HttpStatusCode.OK, (await _hub.Http.GetAsync("/v1/ping")).StatusCode);
    }

    [Fact]
    public async Task RegisterErrorBecomesTheHttpStatusWithItsFirstError()
    {
        // The register answers with a 400 status and one error; its details must appear in the
        // HTTP body.
        using var register = await _hub.Register((resource, payload) =>
            new ApiResponse(payload.GetProperty("RequestId").GetString(), StatusCode.BadRequest, [new Error { Title = "ApiValidationException", Details = "No items" }]));

        var response = await _hub.Send(HttpMethod.Post, "/register/v1/order", "{}");

        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        Assert.Contains("No items", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task RegisterThatDoesNotAnswerInTimeGivesGatewayTimeout()
    {
        // A handler that returns null never answers, so each call waits out the bridge timeout.
        using var register = await _hub.Register((_, _) => null);

        Assert.Equal(HttpStatusCode.GatewayTimeout, (await _hub.Send(HttpMethod.Post, "/register/v1/order", "{}")).StatusCode);
        Assert.Equal(HttpStatusCode.GatewayTimeout, (await _hub.Send(HttpMethod.Get, "/register/v1/settings?entity=Items")).StatusCode);
    }

    [Fact]
    public async Task SettingsRequestIsAnsweredByTheRegister()
    {
        int? entity = null;
        using var register = await _hub.Register((resource, payload) =>
        {
            // The entity named in the query string arrives as the integer value of SettingsEntity.
            entity = payload.GetProperty("Entity").GetInt32();
            return new ApiResponse(payload.GetProperty("RequestId").GetString(), StatusCode.Ok, data: new SettingsResponse<List<string>> { Entity = ["Burger"] });
        });

        var response = await _hub.Send(HttpMethod.Get, "/register/v1/settings?entity=Items");

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Contains("Burger", await response.Content.ReadAsStringAsync());
        Assert.Equal((int)SettingsEntity.Items, entity);
        // Tables gets 400, although this handler would answer any request it received with Ok.
        Assert.Equal(HttpStatusCode.BadRequest, (await _hub.Send(HttpMethod.Get, "/register/v1/settings?entity=Tables")).StatusCode);
    }

    [Fact]
    public async Task LargeSettingsAnswerIsStreamedWhole()
    {
        // Over StreamHelper.ThresholdToStream bytes, so the items are sent one by one.
        var items = Enumerable.Range(0, 5000).Select(i => new Dictionary<string, object> { ["ItemId"] = i, ["Name"] = $"Item {i}" }).ToList();
        using var register = await _hub.Register((resource, payload) =>
            new ApiResponse(payload.GetProperty("RequestId").GetString(), StatusCode.Ok, data: new SettingsResponse<List<Dictionary<string, object>>> { Entity = items }));

        var response = await _hub.Send(HttpMethod.Get, "/register/v1/settings?entity=Items");

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var answer = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        // All 5000 ids come back once each and in order, so the streamed items were joined without
        // loss; this body keeps the Data and Entity names as the register wrote them.
        Assert.Equal(Enumerable.Range(0, 5000), answer.GetProperty("Data").GetProperty("Entity").EnumerateArray().Select(e => e.GetProperty("ItemId").GetInt32()));
    }

    [Fact]
    public async Task NotificationsArePushedToListeningClients()
    {
        // The notification stream is opened before anything is published; each event arrives as a
        // line of the form "data: value".
        using var stream = new StreamReader(await _hub.Http.GetStreamAsync("/api/notifications/StartCustomerSession"));
        using var publisher = new MqttClientFactory().CreateMqttClient();
        // A separate MQTT client connects to the hub's broker port to publish the event.
        await publisher.ConnectAsync(new MqttClientOptionsBuilder().WithClientId("notifier").WithTcpServer("127.0.0.1", _hub.MqttPort).Build());
        // The 30-second token cancels the pending read; awaiting it then throws, which fails the
        // test instead of looping forever.
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(30));

        // The hub's own MQTT client may still be connecting, so the event is sent until it arrives.
        var read = stream.ReadLineAsync(timeout.Token).AsTask();
        while (true)
        {
            await publisher.PublishStringAsync("Api/Service/Notifications/StartCustomerSession", "customer-7");
            // A read that has not finished within 500 ms stays pending for the next round, and the
            // event is published again.
            if (await Task.WhenAny(read, Task.Delay(500)) != read) continue;
            if (await read == "data: customer-7") break;
            // Any other line, such as a blank separator, is skipped by starting a new read.
            read = stream.ReadLineAsync(timeout.Token).AsTask();
        }
    }
}

/// <summary>The hub refuses register calls while the primary register is not there to answer them.</summary>
public class HubWithoutRegisterTests
{
    [Fact]
    public async Task RequestsAreRefusedUntilTheRegisterIsConnectedAndSubscribed()
    {
        // A hub of its own, since the shared hub may already have a register subscribed.
        using var hub = new HubProcess();

        var response = await hub.Send(HttpMethod.Post, "/register/v1/order", "{}");
        Assert.Equal(HttpStatusCode.ServiceUnavailable, response.StatusCode);
        Assert.Contains("Primary Register is not connected", await response.Content.ReadAsStringAsync());

        // The register connects but does not subscribe, so its handler, which would throw, is
        // never reached.
        using var register = await hub.Register((_, _) => throw new InvalidOperationException(), subscribe: false);
        response = await hub.Send(HttpMethod.Post, "/register/v1/order", "{}");
        Assert.Equal(HttpStatusCode.ServiceUnavailable, response.StatusCode);
        Assert.Contains("not subscribed", await response.Content.ReadAsStringAsync());
    }
}

/// <summary>The report of connected clients is written to the error database the configuration names.</summary>
public class HubReportTests
{
    [Fact]
    public async Task ReportIsStoredInTheConfiguredSqliteDatabase()
    {
        // A new database file for each run, named with a GUID.
        var db = Path.Combine(Path.GetTempPath(), $"PosError-{Guid.NewGuid():N}.db");
        // Pooling is off, so closing the connection lets go of the file; the hub can then open it
        // and the finally block can delete it.
        using (var connection = new SqliteConnection($"Data Source={db};Pooling=false"))
        {
            connection.Open();
            using var create = connection.CreateCommand();
            // The table the report goes into is created before the hub starts.
            create.CommandText = "CREATE TABLE [CriticalError] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [Error] TEXT NOT NULL, [Modified] TIMESTAMP DEFAULT CURRENT_TIMESTAMP)";
            create.ExecuteNonQuery();
        }
        try
        {
            // The hub is disposed at the end of the try block, before the file is deleted.
            using var hub = new HubProcess("--Report:IntervalInMinutes=1", $"--Report:ErrorReportingDbFile={db}");
            string? error = null;
            // Polls once a second for up to 120 tries, about two minutes, giving the one-minute
            // report interval time to fire.
            for (var i = 0; i < 120 && error == null; i++)
            {
                await Task.Delay(1000);
                using var connection = new SqliteConnection($"Data Source={db};Pooling=false");
                connection.Open();
                using var select = connection.CreateCommand();
                select.CommandText = "SELECT Error FROM CriticalError";
                // ExecuteScalar gives the first row's Error, or null while the table is empty,
                // which keeps the loop going.
                error = (string?)select.ExecuteScalar();
            }
            Assert.Contains("In-Store API Report", error);
        }
        finally
        {
            File.Delete(db);
        }
    }
}
