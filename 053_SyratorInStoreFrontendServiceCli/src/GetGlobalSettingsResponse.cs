/*
 * Payload-reference response that adds a nullable version, so an absent version differs from zero.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetGlobalSettingsResponse : PayloadReferenceResponse
    {
        public int? Version { get; set; }
    }
}
