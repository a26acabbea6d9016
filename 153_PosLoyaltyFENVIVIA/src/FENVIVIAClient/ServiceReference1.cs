namespace Pos.Loyalty.FENVIVIA.FENVIVIAClient {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="FENVIVIAClient.LpeGatewayWebServiceSoap")]
    public interface LpeGatewayWebServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetLpeStatus", ReplyAction="*")]
        GetLpeStatusResponse GetLpeStatus(GetLpeStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetLpeStatus", ReplyAction="*")]
        System.Threading.Tasks.Task<GetLpeStatusResponse> GetLpeStatusAsync(GetLpeStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetTicketId", ReplyAction="*")]
        GetTicketIdResponse GetTicketId(GetTicketIdRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetTicketId", ReplyAction="*")]
        System.Threading.Tasks.Task<GetTicketIdResponse> GetTicketIdAsync(GetTicketIdRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ProcessMessage", ReplyAction="*")]
        ProcessMessageResponse ProcessMessage(ProcessMessageRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ProcessMessage", ReplyAction="*")]
        System.Threading.Tasks.Task<ProcessMessageResponse> ProcessMessageAsync(ProcessMessageRequest request);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class LpeGatewayWebServiceSoapClient : System.ServiceModel.ClientBase<LpeGatewayWebServiceSoap>, LpeGatewayWebServiceSoap {
        
        public LpeGatewayWebServiceSoapClient() {
        }
        
        public LpeGatewayWebServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public LpeGatewayWebServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LpeGatewayWebServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LpeGatewayWebServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetLpeStatusResponse LpeGatewayWebServiceSoap.GetLpeStatus(GetLpeStatusRequest request) {
            return base.Channel.GetLpeStatus(request);
        }
        
        public string GetLpeStatus() {
            GetLpeStatusRequest inValue = new GetLpeStatusRequest();
            inValue.Body = new GetLpeStatusRequestBody();
            GetLpeStatusResponse retVal = ((LpeGatewayWebServiceSoap)(this)).GetLpeStatus(inValue);
            return retVal.Body.GetLpeStatusResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetLpeStatusResponse> LpeGatewayWebServiceSoap.GetLpeStatusAsync(GetLpeStatusRequest request) {
            return base.Channel.GetLpeStatusAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetLpeStatusResponse> GetLpeStatusAsync() {
            GetLpeStatusRequest inValue = new GetLpeStatusRequest();
            inValue.Body = new GetLpeStatusRequestBody();
            return ((LpeGatewayWebServiceSoap)(this)).GetLpeStatusAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetTicketIdResponse LpeGatewayWebServiceSoap.GetTicketId(GetTicketIdRequest request) {
            return base.Channel.GetTicketId(request);
        }
        
        public string GetTicketId() {
            GetTicketIdRequest inValue = new GetTicketIdRequest();
            inValue.Body = new GetTicketIdRequestBody();
            GetTicketIdResponse retVal = ((LpeGatewayWebServiceSoap)(this)).GetTicketId(inValue);
            return retVal.Body.GetTicketIdResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetTicketIdResponse> LpeGatewayWebServiceSoap.GetTicketIdAsync(GetTicketIdRequest request) {
            return base.Channel.GetTicketIdAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetTicketIdResponse> GetTicketIdAsync() {
            GetTicketIdRequest inValue = new GetTicketIdRequest();
            inValue.Body = new GetTicketIdRequestBody();
            return ((LpeGatewayWebServiceSoap)(this)).GetTicketIdAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ProcessMessageResponse LpeGatewayWebServiceSoap.ProcessMessage(ProcessMessageRequest request) {
            return base.Channel.ProcessMessage(request);
        }
        
        public string ProcessMessage(string message) {
            ProcessMessageRequest inValue = new ProcessMessageRequest();
            inValue.Body = new ProcessMessageRequestBody();
            inValue.Body.message = message;
            ProcessMessageResponse retVal = ((LpeGatewayWebServiceSoap)(this)).ProcessMessage(inValue);
            return retVal.Body.ProcessMessageResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ProcessMessageResponse> LpeGatewayWebServiceSoap.ProcessMessageAsync(ProcessMessageRequest request) {
            return base.Channel.ProcessMessageAsync(request);
        }
        
        public System.Threading.Tasks.Task<ProcessMessageResponse> ProcessMessageAsync(string message) {
            ProcessMessageRequest inValue = new ProcessMessageRequest();
            inValue.Body = new ProcessMessageRequestBody();
            inValue.Body.message = message;
            return ((LpeGatewayWebServiceSoap)(this)).ProcessMessageAsync(inValue);
        }
    }
}
