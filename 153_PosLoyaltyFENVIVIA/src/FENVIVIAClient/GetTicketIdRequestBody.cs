/*
 * Empty data contract body for the gateway's GetTicketId call, which sends no parameters.
 */
namespace Pos.Loyalty.FENVIVIA.FENVIVIAClient
{
    [System.Runtime.Serialization.DataContractAttribute()]
    public class GetTicketIdRequestBody
    {
    }
}
