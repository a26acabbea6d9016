/*
 * Contract that returns a client Guid for an HTTP context, creating one when none exists.
 */
using Microsoft.AspNetCore.Http;

namespace InStore.CommunicationHub.Services
{
    public interface IClientIdentificationService
    {
        Guid GetOrCreateClientId(HttpContext context);
    }
}
