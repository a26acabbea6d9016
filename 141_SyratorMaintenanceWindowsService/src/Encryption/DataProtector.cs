using System;
using System.Security.Cryptography;
using System.Text;

namespace Syrator.Maintenance.WindowsService.Encryption
{
    /// <summary>
    /// Protects text with the machine's data protection key (DPAPI), so only this machine can read
    /// it back; the protected bytes are kept as Base64 text.
    /// </summary>
    public class DataProtector : IDataProtector
    {
        public string Protect(string data)
            => Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(data), null, DataProtectionScope.LocalMachine));

        public string Unprotect(string data)
            => Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(data), null, DataProtectionScope.LocalMachine));
    }
}
