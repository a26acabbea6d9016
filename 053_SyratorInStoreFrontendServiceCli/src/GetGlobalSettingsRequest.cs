/*
 * Request that carries only an integer settings version, which defaults to zero.
 */
using System;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetGlobalSettingsRequest
    {
        public int Version { get; set; }
    }
}
