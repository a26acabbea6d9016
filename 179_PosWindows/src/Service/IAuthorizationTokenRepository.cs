namespace Pos.Windows.Service
{
    /// <summary>
    /// Defines the interface for the authorization token repository
    /// </summary>
    public interface IAuthorizationTokenRepository
    {
        /// <summary>
        /// Returns the authorization token.
        /// </summary>
        /// <returns>The current authorization token from the AuthorizationTokenFile.</returns>
        string GetToken();

        /// <summary>
        /// Updates the authorization token file with the received token.
        /// </summary>
        /// <param name="token">The token to insert into the authorization file.</param>
        void UpdateToken(string token);
    }
}
