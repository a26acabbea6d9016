namespace Pos.Loyalty.FENVIVIA.FENVIVIAClient
{
    /// <summary>
    /// The SOAP request of the gateway's GetLpeStatus operation: its body, wrapped in the GetLpeStatus element.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped = false)]
    public class GetLpeStatusRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Name = "GetLpeStatus", Namespace = "http://tempuri.org/", Order = 0)]
        public GetLpeStatusRequestBody Body;
    }
}
