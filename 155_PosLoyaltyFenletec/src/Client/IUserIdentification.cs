/*
 * The four customer identifiers implementing requests carry, each a string.
 */
namespace Pos.Loyalty.Fenletec.Client
{
    public interface IUserIdentification
    {
        string CardNumber { get; set; }
        string EmailAddress { get; set; }
        string PhoneNumber { get; set; }
        string QRCode { get; set; }
    }
}
