namespace Syrator.AuthorizationService.Client.Contracts
{
    /// <summary>
    /// An RSA public key as the authorization service sends it (base64 in JSON).
    /// </summary>
    public class RsaPublicKey
    {
        public byte[] Exponent { get; set; }

        public byte[] Modulus { get; set; }
    }
}
