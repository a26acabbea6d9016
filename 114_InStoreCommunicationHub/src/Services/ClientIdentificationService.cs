/*
 * Hands out client identifiers, returning a newly generated Guid on every call regardless of the
 * request.
 */
using Microsoft.AspNetCore.Http;
using System;

namespace InStore.CommunicationHub.Services
{
    public class ClientIdentificationService : IClientIdentificationService
    {
        public Guid GetOrCreateClientId(HttpContext httpContext)
        {
            return Guid.NewGuid();
        }
    }

}
