namespace Pos.Loyalty.FENVIVIA.FENVIVIAClient
{
    /// <summary>
    /// The SOAP request of the gateway's GetTicketId operation: its body, wrapped in the GetTicketId element.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped = false)]
    public class GetTicketIdRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Name = "GetTicketId", Namespace = "http://tempuri.org/", Order = 0)]
        public GetTicketIdRequestBody Body;
    }
}
