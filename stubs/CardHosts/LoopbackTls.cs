// Part of the stand-in card hosts: the self-signed certificate (CN=127.0.0.1) that the TLS
// stand-ins serve on loopback. A client that is to reach them trusts this certificate only.
using System;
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
        /// Trusts this certificate as a root for the current user until disposed, for a client
        /// that checks against the trusted roots alone: in the user's root store and, for Mono's
        /// TLS, as a PEM file named by the certificate's subject hash in its trust folder.
        /// </summary>
        public static IDisposable TrustForCurrentUser()
        {
            var certificate = new X509Certificate2(Certificate.RawData);
            using (var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                store.Add(certificate);
            }

            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "new-certs", "Trust");
            var file = Path.Combine(folder, SubjectHash + ".0");
            Directory.CreateDirectory(folder);
            File.WriteAllText(file, "-----BEGIN CERTIFICATE-----\n" + Convert.ToBase64String(certificate.RawData, Base64FormattingOptions.InsertLineBreaks) + "\n-----END CERTIFICATE-----\n");
            return new Trust(() =>
            {
                File.Delete(file);
                using (var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
                {
                    store.Open(OpenFlags.ReadWrite);
                    store.Remove(certificate);
                }
            });
        }

        /// <summary>
        /// The OpenSSL subject hash of the certificate (CN=127.0.0.1), which names its file in a
        /// hashed trust folder.
        /// </summary>
        private const string SubjectHash = "88d0bdcb";

        private class Trust : IDisposable
        {
            private readonly Action _undo;

            public Trust(Action undo) => _undo = undo;

            public void Dispose() => _undo();
        }

        /// <summary>
        /// A certificate check that accepts this certificate and nothing else.
        /// </summary>
        public static bool IsLoopbackCertificate(X509Certificate certificate) =>
            certificate != null && certificate.GetCertHashString() == Certificate.GetCertHashString();
    }
}
