// Part of the stand-in card hosts: the self-signed certificate (CN=127.0.0.1) that the TLS
// stand-ins serve on loopback. A client that is to reach them trusts this certificate only.
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace Stubs.CardHosts
{
    public static class LoopbackTls
    {
        public static X509Certificate2 Certificate { get; } = Load();

        private static X509Certificate2 Load()
        {
            using (var stream = typeof(LoopbackTls).Assembly.GetManifestResourceStream("Stubs.CardHosts.loopback.pfx"))
            using (var buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                return new X509Certificate2(buffer.ToArray(), "loopback", X509KeyStorageFlags.Exportable);
            }
        }

        /// <summary>
        /// A certificate check that accepts this certificate and nothing else.
        /// </summary>
        public static bool IsLoopbackCertificate(X509Certificate certificate) =>
            certificate != null && certificate.GetCertHashString() == Certificate.GetCertHashString();
    }
}
