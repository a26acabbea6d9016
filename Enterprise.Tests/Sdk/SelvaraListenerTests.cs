using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using SELVARA.Console;
using Xunit;

namespace Enterprise.Tests.Sdk
{
    /// <summary>
    /// The payment-switch library's TCP listener (076) with its port rule from ajbini.cfg.
    /// </summary>
    public sealed class SelvaraListenerTests
    {
        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        [Fact]
        public void ListenerTakesARequestOnAnAllowedPortAndRefusesToStartOnAnother()
        {
            int allowed = FreePort(), restricted = allowed == 65535 ? allowed - 1 : allowed + 1;
            string config = Path.Combine(Directory.GetCurrentDirectory(), "ajbini.cfg");
            File.WriteAllText(config, "TCP_RestrictIncomingPortRange = \"" + allowed + "\"\nTCP_RestrictIncomingPortAction = \"Deny\"\n");
            try
            {
                var listener = new SELVARAListener(IPAddress.Loopback, allowed);
                listener.Start();
                try
                {
                    using (var pos = new TcpClient("127.0.0.1", allowed))
                    using (var accepted = listener.AcceptTcpClient())
                    {
                        byte[] request = Encoding.ASCII.GetBytes("FIPAY-REQUEST");
                        pos.GetStream().Write(request, 0, request.Length);
                        var received = new byte[request.Length];
                        int read = 0;
                        while (read < received.Length)
                            read += accepted.GetStream().Read(received, read, received.Length - read);
                        Assert.Equal("FIPAY-REQUEST", Encoding.ASCII.GetString(received));
                    }
                }
                finally
                {
                    listener.Stop();
                }

                Assert.Throws<Exception>(() => new SELVARAListener(IPAddress.Loopback, restricted).Start());
            }
            finally
            {
                File.Delete(config);
            }
        }
    }
}
