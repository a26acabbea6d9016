using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Syrator.Security.Cryptography
{
    /// <summary>
    /// Provides static methods to verify signed applications.
    /// </summary>
    public static class CodeSigning
    {
        /// <summary>
        /// Subject names of authorized certificates.
        /// </summary>
        private static readonly string[] certificateSubjectNames =
        {
            "syrator software, inc.", "syrator software inc.", "alneria, inc."
        };

        /// <summary>
        /// Verify the specified file as being signed with an authorized certificate.
        /// </summary>
        /// <param name="fileName">
        /// Path to the file to verify.
        /// </param>
        /// <param name="error">
        /// Detailed error when verification fails.
        /// </param>
        /// <returns>
        /// True if the file has been signed with an authorized certificate; false otherwise.
        /// </returns>
        public static bool Verify(string fileName, out string error)
        {
            try
            {
                // Authenticode trust is checked first; the publisher name is read only from a file
                // that the operating system already accepts as validly signed.
                if (!WinVerifyTrustInterop.VerifyEmbeddedSignature(fileName, out error))
                {
                    return false;
                }

                var certificate = new X509Certificate2(fileName);
                // The subject's simple name is lowercased so that it matches the all-lowercase
                // list whatever casing the certificate uses.
                var subjectName = certificate.GetNameInfo(X509NameType.SimpleName, false).ToLower();
                // Reset releases the certificate's native resources right away, because the
                // certificate is not wrapped in a using block.
                certificate.Reset();

                if (!certificateSubjectNames.Contains(subjectName))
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
