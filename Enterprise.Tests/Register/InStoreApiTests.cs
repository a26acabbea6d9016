using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using InStore.CommunicationHub.Common.InstoreAPI;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Pos.Register.InStoreApi;
using Pos.Register.InStoreApi.RequestHandlers;
using Pos.Register.InStoreApi.RequestHandlers.Orders;
using Pos.Register.InStoreApi.Services;
using Xunit;

namespace Enterprise.Tests.Register
{
    /// <summary>The register's in-store API (167): an order posted to the running hub reaches the register over MQTT, is added and answered.</summary>
    public class InStoreApiTests
    {
        private class Register : IRegisterApiInterface
        {
            public string Order;
            public long AddOrder(string orderJson) { Order = orderJson; return 7; }
            public void GetPosInfos() => throw new NotSupportedException();
            public void SubmitOrder() => throw new NotSupportedException();
            public void GetOrderById(long orderId) => throw new NotSupportedException();
            public void GetOrders() => throw new NotSupportedException();
            public void GetOrders(bool isOpen) => throw new NotSupportedException();
            public Pos.Settings.ILocationSettings GetSettings() => throw new NotSupportedException();
        }

        [Fact]
        public async Task AnOrderPostedToTheHubIsAddedByTheRegisterAndAnswered()
        {
            var hubDll = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../114_InStoreCommunicationHub/bin/Debug/net10.0/InStore.CommunicationHub.dll"));
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var apiPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // The register joins the broker on its fixed port (Constants.MqttPort), so the hub serves it there.
            var hub = Process.Start(new ProcessStartInfo("dotnet", $"\"{hubDll}\" --InstoreApi:Port={apiPort} --MqttOptions:Port={Constants.MqttPort}")
                { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Path.GetDirectoryName(hubDll) });
            hub.OutputDataReceived += (s, e) => { };
            hub.ErrorDataReceived += (s, e) => { };
            hub.BeginOutputReadLine();
            hub.BeginErrorReadLine();
            var register = new Register();
            var services = new ServiceCollection().AddLogging()
                .AddSingleton<IRegisterApiInterface>(register)
                .AddSingleton<IRequestHandler<ApiRequest<AddOrderPayload>, ApiResponse>, AddOrderHandler>()
                .AddSingleton<IMediator>(sp => new Mediator(sp.GetService))
                .AddSingleton<IApiRequestDispatcher, ApiRequestDispatcher>()
                .AddSingleton<IMqttClientService, MqttClientService>()
                .BuildServiceProvider();
            var mqtt = services.GetRequiredService<IMqttClientService>();
            try
            {
                await mqtt.StartAsync();
                var http = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{apiPort}") };
                HttpResponseMessage login = null;
                for (var i = 0; login == null; i++)
                {
                    try { login = await http.PostAsync("/api/authentication/authenticate", new StringContent("{\"UserName\":\"SuperUser\",\"Password\":\"<API_USER_PASSWORD>\"}", Encoding.UTF8, "application/json")); }
                    catch (HttpRequestException) when (i < 150) { await Task.Delay(200); }
                }
                http.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", (string)JObject.Parse(await login.Content.ReadAsStringAsync())["token"]);
                http.DefaultRequestHeaders.Add("RequestId", "test");
                HttpResponseMessage response;
                // Until the register (503) and the hub's own client (500) have joined the broker the hub refuses.
                for (var i = 0; (response = await http.PostAsync("/register/v1/order", new StringContent("{\"Items\":[]}", Encoding.UTF8, "application/json"))).StatusCode != HttpStatusCode.OK && i < 30; i++)
                {
                    await Task.Delay(500);
                }

                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                Assert.Equal("OrderId-7", (string)JObject.Parse(await response.Content.ReadAsStringAsync())["orderId"]);
                Assert.Equal("{\"Items\":[]}", register.Order);
            }
            finally
            {
                await mqtt.StopAsync();
                if (!hub.HasExited) hub.Kill();
            }
        }
    }
}
