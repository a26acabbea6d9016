/*
 * Client ID and password, which Validate demands when authenticating against a configured service
 * URL.
 */
namespace Syrator.Extensions.Configuration.Bootstrap
{

    public class Identity
    {
        public string ClientId { get; set; }

        public string Password { get; set; }
    }
}
