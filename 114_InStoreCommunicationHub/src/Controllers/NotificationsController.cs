/*
 * Serves a server-sent events stream for one event type. The route value is parsed into
 * ServerEventType, and the open response is registered with INotificationService under a returned
 * Guid. The request then stays open, sending comment lines until the client disconnects, and the
 * registration is then removed.
 */
using InStore.CommunicationHub.Services;
using Microsoft.AspNetCore.Mvc;

namespace InStore.CommunicationHub.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class NotificationsController : ControllerBase
    {
        private readonly INotificationService _notificationService;

        public NotificationsController(INotificationService notificationService)
        {
            _notificationService = notificationService;
        }

        [HttpGet("{eventType}")]
        public async Task Get(string eventType)
        {
            // Event-stream headers; these must be set before the first body write.
            Response.Headers.ContentType = "text/event-stream";
            Response.Headers.CacheControl = "no-cache";
            Response.Headers.Connection = "keep-alive";

            // Get a token to detect when client has closed the connection
            CancellationToken clientDisconectedToken = HttpContext.RequestAborted;

            // Parsing ignores case, so lastmodifiedtime selects LastModifiedTime; an unknown name
            // ends the request with 400 before any registration.
            if (!Enum.TryParse(eventType, true, out ServerEventType serverEventType))
            {
                Response.StatusCode = StatusCodes.Status400BadRequest;
                await Response.WriteAsync("Invalid event type");
                return;
            }

            var clientId = _notificationService.AddClient(serverEventType, Response);

            while (!clientDisconectedToken.IsCancellationRequested)
            {
                // Lines starting with ':' are SSE comments that clients ignore. The abort token is
                // checked only between 15-second delays, so removal can trail a disconnect.
                await Response.WriteAsync(":keep-alive\n\n");
                await Response.Body.FlushAsync();
                await Task.Delay(15000);
            }

            _notificationService.RemoveClient(serverEventType, clientId);
        }
    }
}
