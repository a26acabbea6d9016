namespace Pos.Loyalty.FENVIVIA.FENVIVIAClient
{
    /// <summary>
    /// The SOAP request of the gateway's ProcessMessage operation: its body, wrapped in the ProcessMessage element.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped = false)]
    public class ProcessMessageRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Name = "ProcessMessage", Namespace = "http://tempuri.org/", Order = 0)]
        public ProcessMessageRequestBody Body;
    }
}
