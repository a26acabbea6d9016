/*
 * Serves two GET endpoints under /v1/ping that return a timestamped pong string: one open to any
 * caller, and one behind authorization so a caller can check that its credentials are accepted.
 */
namespace InStore.CommunicationHub.Controllers
{
    using System;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.Extensions.Logging;

    [ApiController]
    [Route("/v1/[controller]")]
    public class PingController : ControllerBase
    {
        private readonly ILogger<PingController> _logger;

        public PingController(ILogger<PingController> logger)
        {
            _logger = logger;
        }

        [HttpGet]
        [ProducesResponseType(200)]
        public string Get()
        {
            _logger.LogDebug("Ping");
            // DateTime.Now gives the host's local time, not UTC.
            return $"Pong. {DateTime.Now:yyyy-MM-dd HH:mm:ss}";
        }

        /// <summary>
        /// Resolves to /v1/ping/testauth; requests that fail authorization never reach this method.
        /// </summary>
        [HttpGet("testauth")]
        [Authorize]
        [ProducesResponseType(200)]
        [ProducesResponseType(401)]
        public string TestAuth()
        {
            _logger.LogDebug("Authorized - Ping");
            return $"Authorized - Pong. {DateTime.Now:yyyy-MM-dd HH:mm:ss}";
        }
    }
}
