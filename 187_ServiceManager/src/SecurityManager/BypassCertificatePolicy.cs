/*
 * Accepts a server certificate only when the reported certificate problem code is zero, turning
 * every nonzero problem into a rejection.
 */
using System.Security.Cryptography.X509Certificates;
using System.Net;

namespace ServiceManager.SecurityManager
{
    public class BypassCertificatePolicy : ICertificatePolicy
    {
        public bool CheckValidationResult(ServicePoint srvPoint, X509Certificate certificate, WebRequest request, int certificateProblem)
        {
            return certificateProblem == 0;
        }
    }
}
