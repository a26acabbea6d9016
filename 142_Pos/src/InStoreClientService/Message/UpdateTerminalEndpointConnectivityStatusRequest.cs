/*
 * A request reporting three connectivity booleans and whether each gateway domain is reachable.
 * Read and Write handle the base request's fields first, then the three booleans, then a count
 * followed by that many domain and boolean pairs.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.InStoreClientService.Message
{
    public class UpdateTerminalEndpointConnectivityStatusRequest : RequestBase
    {
        public bool CanConnectToInstaller { get; set; }
        public bool CanConnectToProxy { get; set; }
        public bool CanConnectToSqs { get; set; }
        /// <summary>
        /// Starts empty, so Write emits a count of 0 when no domains have been added.
        /// </summary>
        public Dictionary<string, bool> InStoreGatewayConnectivityInfo { get; set; } = new Dictionary<string, bool>();

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            CanConnectToInstaller = reader.ReadBoolean();
            CanConnectToProxy = reader.ReadBoolean();
            CanConnectToSqs = reader.ReadBoolean();
            var instoreGatewayInfoCount = reader.ReadInt32();
            // A fresh dictionary replaces any earlier entries, and a domain that repeats on the
            // wire makes Add throw.
            InStoreGatewayConnectivityInfo = new Dictionary<string, bool>();
            for (var i = 0; i < instoreGatewayInfoCount; i++)
            {
                var domain = reader.ReadString();
                var isReachable = reader.ReadBoolean();
                InStoreGatewayConnectivityInfo.Add(domain, isReachable);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean(CanConnectToInstaller);
            writer.WriteBoolean(CanConnectToProxy);
            writer.WriteBoolean(CanConnectToSqs);
            // Example: a dictionary holding a as true and b as false writes 2, then a, true, b,
            // false.
            writer.WriteInt32(InStoreGatewayConnectivityInfo.Count);
            foreach (var kvp in InStoreGatewayConnectivityInfo)
            {
                var domain = kvp.Key;
                writer.WriteString(domain);
                var isReachable = kvp.Value;
                writer.WriteBoolean(isReachable);
            }
        }
    }
}
