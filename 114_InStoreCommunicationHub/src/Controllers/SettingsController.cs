/*
 * Relays a settings query to the MQTT bridge and writes the reply back. GetEntity wraps the entity
 * query value in GetSettingsEntityArgs inside a request tagged with the RequestId header, the
 * controller name and the HTTP method. It awaits the bridge with the request's cancellation token
 * and hands the raw reply bytes to IStreamHelper, which sets the status code and writes the body.
 */
using InStore.CommunicationHub.Common.InstoreAPI;
using InStore.CommunicationHub.Helpers;
using InStore.CommunicationHub.Middleware;
using InStore.CommunicationHub.Models;
using InStore.CommunicationHub.MQTT;
using InStore.CommunicationHub.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Primitives;
using System.Text.Json;

namespace InStore.CommunicationHub.Controllers
{
    [ApiController]
    [Route("/register/v1/[controller]")]
    [Authorize]
    [TypeFilter(typeof(RequestIdFilter))]
    public class SettingsController : ControllerBase
    {
        private readonly ILogger<SettingsController> _logger;
        private readonly IMqttBridge _mqttBridge;
        private readonly StatusCodeTranslator _helper;
        private readonly IStreamHelper _streamHelper;

        public SettingsController(ILogger<SettingsController> logger, IMqttBridge mqttBridge, StatusCodeTranslator helper, IStreamHelper streamHelper)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _mqttBridge = mqttBridge ?? throw new ArgumentNullException(nameof(mqttBridge));
            _helper = helper ?? throw new ArgumentNullException(nameof(helper));
            _streamHelper = streamHelper ?? throw new ArgumentNullException(nameof(streamHelper));
        }

        [HttpGet]
        [ProducesResponseType(200)]
        [SettingsEntityFilter]
        public async Task GetEntity([FromQuery] string entity, CancellationToken token)
        {
            Request.Headers.TryGetValue("RequestId", out StringValues requestId);

            // Resource resolves to Settings and Action to GET for this endpoint.
            var request = new MqttBridgeRequest
            {
                RequestId = requestId,
                Resource = this.ControllerContext.ActionDescriptor.ControllerName,
                Action = this.HttpContext.Request.Method,
            };

            request.SetPayload(new GetSettingsEntityArgs { Entity = entity });

            var loggingScope = new Dictionary<string, object>()
            {
                {"RequestId", requestId}
            };

            // The scope lasts until the method returns, covering both the bridge call and the
            // write.
            using var _ = _logger.BeginScope(loggingScope);

            _logger.LogInformation("Sending request: {requestId}", request.RequestId);

            // The request's abort token is passed on, so a client disconnect can cancel the wait
            // for the reply.
            var response = await _mqttBridge.SendRequest(request, token);

            await _streamHelper.WriteDataToStream(Response, response);
        }
    }
}
