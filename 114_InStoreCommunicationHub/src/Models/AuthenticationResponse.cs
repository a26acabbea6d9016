/*
 * Returned after authentication: the issued token and the time it stops being valid.
 */
namespace InStore.CommunicationHub.Models;

public class AuthenticationResponse
{
    public AuthenticationResponse(string token, DateTime expirationTime)
    {
        Token = token;
        ExpirationTime = expirationTime;
    }

    public DateTime ExpirationTime { get; set; }
    public string Token { get; set; }
}
