/*
 * Holds a host request and a length string as the body of one JSON message.
 */
using System;

namespace MelvoRix.MessageBuilder
{
    public class KeyExchangeRequest
    {
        public ServiceProvider.HostApiManager.HostApiBase.HostRequest HostRequest { get; set; }        
        public String Length { get; set; }
    }
}
