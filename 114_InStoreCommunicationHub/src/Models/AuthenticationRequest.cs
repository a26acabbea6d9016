/*
 * Login credentials; validation rejects a request that lacks either the user name or the password.
 */
using System.ComponentModel.DataAnnotations;

namespace InStore.CommunicationHub.Models;

public class AuthenticationRequest
{
    [Required(ErrorMessage = "UserName is required.")]
    public string? UserName { get; set; }

    [Required(ErrorMessage = "Password is required.")]
    public string? Password { get; set; }
}
