using System.Diagnostics;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using InStore.CommunicationHub.Common.InstoreAPI;
using MQTTnet;

namespace Enterprise.Tests.InStoreHub;

/// <summary>The built hub program (dotnet InStore.CommunicationHub.dll) on free loopback ports, stopped on Dispose.</summary>
public sealed class HubProcess : IDisposable
{
    private readonly Process _process;
    public int ApiPort { get; } = FreePort();
    public int MqttPort { get; } = FreePort();
    public HttpClient Http { get; }

    public HubProcess(params string[] settings)
    {
        var dll = typeof(InStore.CommunicationHub.Program).Assembly.Location;
        var info = new ProcessStartInfo("dotnet") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Path.GetDirectoryName(dll)! };
        foreach (var arg in new[] { dll, $"--InstoreApi:Port={ApiPort}", $"--MqttOptions:Port={MqttPort}" }.Concat(settings)) info.ArgumentList.Add(arg);
        _process = Process.Start(info)!;
        _process.OutputDataReceived += (_, _) => { };
        _process.ErrorDataReceived += (_, _) => { };
        _process.BeginOutputReadLine();
        _process.BeginErrorReadLine();
        Http = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{ApiPort}") };
        for (var i = 0; ; i++)
        {
            try { if (Http.GetAsync("/v1/ping").Result.IsSuccessStatusCode) break; }
            catch (Exception) when (i < 150) { }
            Thread.Sleep(200);
        }
    }

    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public async Task<HttpResponseMessage> LogIn(string password) =>
        await Http.PostAsync("/api/authentication/authenticate", new StringContent(JsonSerializer.Serialize(new { UserName = "SuperUser", Password = password }), Encoding.UTF8, "application/json"));

    /// <summary>Logs in with the user and the password the login checks (a placeholder the deployment replaces).</summary>
    public async Task<string> Token()
    {
        var response = await LogIn("<API_USER_PASSWORD>");
        response.EnsureSuccessStatusCode();
        return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.GetProperty("token").GetString()!;
    }

    public async Task<HttpResponseMessage> Send(HttpMethod method, string path, string? body = null, bool retry = true)
    {
        var token = await Token();
        for (var i = 0; ; i++)
        {
            var request = new HttpRequestMessage(method, path) { Content = body == null ? null : new StringContent(body, Encoding.UTF8, "application/json") };
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            request.Headers.Add("RequestId", "test");
            var response = await Http.SendAsync(request);
            // The hub's own MQTT client joins its broker up to 5 s after the start (it retries
            // until the broker runs); until then the bridge answers 500.
            if (!retry || response.StatusCode != HttpStatusCode.InternalServerError || i == 30) return response;
            await Task.Delay(500);
        }
    }

    /// <summary>
    /// A register as 167 joins the broker: its client id, the request topic, and the answer
    /// (System.Text.Json with enum names) on Api/Service/Response/{resource}/{requestId}.
    /// </summary>
    private bool _registered;

    public async Task<IMqttClient> Register(Func<string, JsonElement, ApiResponse?> answer, bool subscribe = true, Func<string, string>? edit = null)
    {
        // The previous test's register closed its socket on Dispose; the broker must end that session first, or the
        // new connection takes it over and the late disconnect marks the register gone.
        if (_registered) await Task.Delay(1000);
        _registered = true;
        var client = new MqttClientFactory().CreateMqttClient();
        client.ApplicationMessageReceivedAsync += e =>
        {
            var resource = e.ApplicationMessage.Topic.Split('/')[3];
            var payload = JsonDocument.Parse(e.ApplicationMessage.ConvertPayloadToString()).RootElement;
            var response = answer(resource, payload);
            if (response == null) return Task.CompletedTask; // a register that does not answer
            var json = JsonSerializer.Serialize(response, new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } });
            if (edit != null) json = edit(json);
            _ = Task.Run(() => client.PublishStringAsync($"Api/Service/Response/{resource}/{payload.GetProperty("RequestId").GetString()}", json));
            return Task.CompletedTask;
        };
        await client.ConnectAsync(new MqttClientOptionsBuilder().WithClientId("Register-MQTT-Client").WithTcpServer("127.0.0.1", MqttPort).Build());
        if (subscribe) await client.SubscribeAsync("Api/Register/Request/#");
        return client;
    }

    public void Dispose()
    {
        Http.Dispose();
        try { _process.Kill(true); } catch (InvalidOperationException) { }
        _process.WaitForExit(10000);
        _process.Dispose();
    }
}
