/*
 * JWT settings: the three strings must be supplied, and tokens live 72 hours unless set otherwise.
 */
using System.ComponentModel.DataAnnotations;

namespace InStore.CommunicationHub.Models;

public class JwtOptions
{
    [Required] public string SecretKey { get; set; }

    [Required] public string Issuer { get; set; }

    [Required] public string Audience { get; set; }
    public int TokenTimeToLiveInHours { get; set; } = 72;
}
