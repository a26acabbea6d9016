/*
 * Forwards an order posted as raw text to the MQTT bridge and turns the bridge's JSON reply into
 * an HTTP result. AddOrder reads the body unparsed and wraps it in AddOrderArgs inside a request
 * tagged with the RequestId header, the controller name and the HTTP method. It then awaits
 * SendRequest and deserializes the reply as ApiResponse. Success with an OrderResponse gives 200,
 * success with other data gives 500, and any other status becomes a problem response built from
 * the first error.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Primitives;
using Microsoft.Extensions.Options;
using System.Text.Json;
using System.Text;
using InStore.CommunicationHub.Common.InstoreAPI;
using InStore.CommunicationHub.Models;
using System.Linq;
using InStore.CommunicationHub.MQTT;
using InStore.CommunicationHub.Middleware;
using Microsoft.AspNetCore.Authorization;

namespace InStore.CommunicationHub.Controllers
{
    [ApiController]
    [Route("/register/v1/[controller]")]
    [Authorize]
    [TypeFilter(typeof(RequestIdFilter))]
    public class OrderController : ControllerBase
    {
        private readonly IMqttBridge _mqttBridge;
        private readonly ILogger<OrderController> _logger;

        public OrderController(IMqttBridge bridge, ILogger<OrderController> logger)
        {
            _mqttBridge = bridge ?? throw new ArgumentNullException(nameof(bridge));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        [HttpPost(Name = "addOrder")]
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [ProducesResponseType(500)]
        [ProducesResponseType(502)]
        [ProducesResponseType(503)]
        [ProducesResponseType(504)]
        public async Task<IActionResult> AddOrder()
        {
            // A missing RequestId header leaves requestId empty rather than failing.
            Request.Headers.TryGetValue("RequestId", out StringValues requestId);

            var loggingScope = new Dictionary<string, string>()
            {
                {"RequestId", requestId}
            };

            // The scope is disposed in the finally block, so every return path ends it, including
            // the body-read error.
            var logScope = _logger.BeginScope(loggingScope);

            try
            {
                _logger.LogInformation($"Received {nameof(AddOrder)} request");

                string requestBody = "";
                using (StreamReader reader = new StreamReader(Request.Body))
                {
                    try
                    {
                        var body = await reader.ReadToEndAsync();
                        requestBody = body;
                    }
                    catch (Exception e)
                    {
                        _logger.LogError(e, e.Message);
                        // A failure while reading the body returns a 500 problem before anything
                        // is sent to the bridge.
                        return Problem("Error occurred reading request body");
                    }
                }

                // Resource resolves to Order and Action to POST for this endpoint.
                var mqttBridgeRequest = new MqttBridgeRequest
                {
                    RequestId = requestId,
                    Resource = this.ControllerContext.ActionDescriptor.ControllerName,
                    Action = this.HttpContext.Request.Method,
                };

                mqttBridgeRequest.SetPayload(new AddOrderArgs { Order = requestBody });

                // CancellationToken.None means the wait for the reply does not end when the client
                // disconnects.
                var response = await _mqttBridge.SendRequest(mqttBridgeRequest, CancellationToken.None);

                var responseJson = Encoding.UTF8.GetString(response);

                // Enum values may arrive as camelCase strings or, since integer values are
                // allowed, as numbers.
                var deserializeOptions = new JsonSerializerOptions
                {
                    Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter(JsonNamingPolicy.CamelCase, true) }
                };

                var serverResponse = JsonSerializer.Deserialize<ApiResponse>(responseJson, deserializeOptions);

                if (serverResponse.StatusCode == Common.InstoreAPI.StatusCode.Succeeded)
                {
                    if (serverResponse.Data is OrderResponse orderResponse)
                    {
                        return Ok(orderResponse);
                    }
                    else
                    {
                        return Problem("Server returned invalid response", statusCode: 500, title: "InvalidServerResponse", type: Common.InstoreAPI.StatusCode.UnknownError.ToString());
                    }
                }

                var error = serverResponse.Errors?.FirstOrDefault();
                // The status enum's numeric value is used directly as the HTTP status; when there
                // are no errors, detail and title are null.
                return Problem(error?.Details, statusCode: (int)serverResponse.StatusCode, title: error?.Title, type: serverResponse.StatusCode.ToString());
            }
            finally
            {
                logScope?.Dispose();
            }
        }
    }
}
