namespace Pos.Loyalty.FENVIVIA.FENVIVIAClient
{
    /// <summary>
    /// The SOAP response of the gateway's GetLpeStatus operation, wrapped in the GetLpeStatusResponse element.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped = false)]
    public class GetLpeStatusResponse
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Name = "GetLpeStatusResponse", Namespace = "http://tempuri.org/", Order = 0)]
        public GetLpeStatusResponseBody Body;
    }
}
