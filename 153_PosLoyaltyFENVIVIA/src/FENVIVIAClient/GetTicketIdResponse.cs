namespace Pos.Loyalty.FENVIVIA.FENVIVIAClient
{
    /// <summary>
    /// The SOAP response of the gateway's GetTicketId operation, wrapped in the GetTicketIdResponse element.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped = false)]
    public class GetTicketIdResponse
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Name = "GetTicketIdResponse", Namespace = "http://tempuri.org/", Order = 0)]
        public GetTicketIdResponseBody Body;
    }
}
