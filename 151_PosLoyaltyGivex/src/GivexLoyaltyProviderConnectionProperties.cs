using System;
using System.Collections.Generic;

namespace Pos.Loyalty.Givex
{
    /// <summary>
    /// The Givex servers to try, in order: Address1 on Port1, then Address2 on Port2. An address
    /// left blank is skipped.
    /// </summary>
    public class GivexLoyaltyProviderConnectionProperties
    {
        public List<Uri> Uris { get; } = new List<Uri>();

        public GivexLoyaltyProviderConnectionProperties(GivexSettings settings)
        {
            AddUri(settings.Address1, settings.Port1);
            AddUri(settings.Address2, settings.Port2);
        }

        private void AddUri(string address, int port)
        {
            if (string.IsNullOrWhiteSpace(address))
            {
                return;
            }

            var builder = new UriBuilder(address);
            if (port > 0)
            {
                builder.Port = port;
            }

            Uris.Add(builder.Uri);
        }
    }
}
