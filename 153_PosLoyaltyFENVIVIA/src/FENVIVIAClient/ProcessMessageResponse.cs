namespace Pos.Loyalty.FENVIVIA.FENVIVIAClient
{
    /// <summary>
    /// The SOAP response of the gateway's ProcessMessage operation, wrapped in the ProcessMessageResponse element.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped = false)]
    public class ProcessMessageResponse
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Name = "ProcessMessageResponse", Namespace = "http://tempuri.org/", Order = 0)]
        public ProcessMessageResponseBody Body;
    }
}
