namespace Syrator.Payment.DrameMex {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://securetransport.dw/rcservice/soap")]
    public partial class RequestType {
        
        private ReqClientIDType reqClientIDField;
        
        private TransactionType transactionField;
        
        private string versionField;
        
        private string clientTimeoutField;
        
        public RequestType() {
            this.versionField = "3";
        }
        
        public ReqClientIDType ReqClientID {
            get {
                return this.reqClientIDField;
            }
            set {
                this.reqClientIDField = value;
            }
        }
        
        public TransactionType Transaction {
            get {
                return this.transactionField;
            }
            set {
                this.transactionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string ClientTimeout {
            get {
                return this.clientTimeoutField;
            }
            set {
                this.clientTimeoutField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://securetransport.dw/rcservice/soap")]
    public partial class ReqClientIDType {
        
        private string dIDField;
        
        private string appField;
        
        private string authField;

        private string clientRefField;

        public string DID {
            get {
                return this.dIDField;
            }
            set {
                this.dIDField = value;
            }
        }
        
        public string App {
            get {
                return this.appField;
            }
            set {
                this.appField = value;
            }
        }
        
        public string Auth {
            get {
                return this.authField;
            }
            set {
                this.authField = value;
            }
        }

        public string ClientRef {
            get {
                return this.clientRefField;
            }
            set {
                this.clientRefField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://securetransport.dw/rcservice/soap")]
    public partial class TransactionResponseType {
        
        private string returnCodeField;
        
        private PayloadType payloadField;
        
        public string ReturnCode {
            get {
                return this.returnCodeField;
            }
            set {
                this.returnCodeField = value;
            }
        }
        
        public PayloadType Payload {
            get {
                return this.payloadField;
            }
            set {
                this.payloadField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://securetransport.dw/rcservice/soap")]
    public partial class RespClientIDType {
        
        private string dIDField;
        
        private string clientRefField;
        
        public string DID {
            get {
                return this.dIDField;
            }
            set {
                this.dIDField = value;
            }
        }
        
        public string ClientRef {
            get {
                return this.clientRefField;
            }
            set {
                this.clientRefField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://securetransport.dw/rcservice/soap")]
    public partial class ResponseType {
        
        private RespClientIDType respClientIDField;
        
        private StatusType statusField;
        
        private TransactionResponseType transactionResponseField;
        
        private string versionField;
        
        public ResponseType() {
            this.versionField = "3";
        }
        
        public RespClientIDType RespClientID {
            get {
                return this.respClientIDField;
            }
            set {
                this.respClientIDField = value;
            }
        }
        
        public StatusType Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public TransactionResponseType TransactionResponse {
            get {
                return this.transactionResponseField;
            }
            set {
                this.transactionResponseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://securetransport.dw/rcservice/soap")]
    public partial class TransactionType {
        
        private string serviceIDField;
        
        private PayloadType payloadField;
        
        public string ServiceID {
            get {
                return this.serviceIDField;
            }
            set {
                this.serviceIDField = value;
            }
        }
        
        public PayloadType Payload {
            get {
                return this.payloadField;
            }
            set {
                this.payloadField = value;
            }
        }
    }
}
