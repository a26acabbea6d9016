namespace Syrator.Maintenance.WindowsService.Utilities
{
    using System.Linq;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;

    /// <summary>
    /// Helper class providing functionality to validate files that are claimed to be released by given vendor
    /// </summary>
    internal static class CodeSigningValidator
    {
        /// <summary>
        /// Accepts a file only when its embedded signature is trusted and its signer name matches
        /// one of the listed subject names.
        /// </summary>
        public static class CodeSigning
        {
            /// <summary>
            /// Entries are lowercase because the certificate name is lowercased before the lookup.
            /// </summary>
            private static readonly string[] certificateSubjectNames = new[]
            {
                "syrator software, inc.",
                "syrator software inc.",
                "alneria, inc."
            };

            /// <summary>
            /// Verifies the provided file for a valid certificate data and signature.
            /// </summary>
            /// <param name="fileName">File to verify.</param>
            /// <param name="error">If the validation was not successful, contains the error message</param>
            /// <returns>True if the file's signature and certificate match our expectations, false otherwise</returns>
            public static bool Verify(string fileName, out string error)
            {
                try
                {
                    // This checks signature of the file using WinVerifyTrust windows interop from WinTrust.dll
                    if (!WinVerifyTrustInterop.VerifyEmbeddedSignature(fileName, out error))
                    {
                        // The signature check fills error, so it is passed through unchanged.
                        return false;
                    }

                    // Check the certificate does match our expectation
                    var certificate = new X509Certificate2(fileName);
                    // The subject's simple name is compared, since the second argument false asks
                    // for the subject, not the issuer.
                    var issuerCertificateSubject = certificate?.GetNameInfo(X509NameType.SimpleName, false).ToLower();

                    // Reset frees the certificate handle; the name was already copied out, so the
                    // check below is unaffected.
                    certificate?.Reset();

                    // Check if the certificate belongs to Syrator.
                    if (!certificateSubjectNames.Contains(issuerCertificateSubject))
                    {
                        error = "Name mismatch";
                        return false;
                    }

                    error = null;
                    return true;
                }
                catch (CryptographicException e)
                {
                    error = e.Message;
                    return false;
                }
            }
        }
    }
}
