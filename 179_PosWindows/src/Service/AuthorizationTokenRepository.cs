using System.IO;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Keeps the terminal's in-store frontend service authorization token in a file (the
    /// AuthorizationTokenFile), so a restarted terminal reuses a token that has not expired.
    /// </summary>
    public class AuthorizationTokenRepository : IAuthorizationTokenRepository
    {
        private readonly string _fileName;

        public AuthorizationTokenRepository(string fileName)
        {
            _fileName = fileName;
        }

        /// <summary>
        /// The stored token, or null when none is stored.
        /// </summary>
        public string GetToken()
        {
            if (!File.Exists(_fileName))
            {
                return null;
            }

            var token = File.ReadAllText(_fileName).Trim();
            return token.Length == 0 ? null : token;
        }

        /// <summary>
        /// Stores the token; null removes the stored one.
        /// </summary>
        public void UpdateToken(string token)
        {
            if (token == null)
            {
                File.Delete(_fileName);
                return;
            }

            File.WriteAllText(_fileName, token);
        }
    }
}
