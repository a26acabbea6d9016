namespace Pos.Loyalty.Synergy.SynergyClient {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="LoadRewardCardMoney", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class LoadRewardCardMoneyRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantLorsaVexID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CustomerCardNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public decimal NumPoints;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string ClerkID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string CheckNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat;
        
        public LoadRewardCardMoneyRequest() {
        }
        
        public LoadRewardCardMoneyRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, string ClerkID, string CheckNumber, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
            this.UserCredentials = UserCredentials;
            this.MerchantLorsaVexID = MerchantLorsaVexID;
            this.CustomerCardNumber = CustomerCardNumber;
            this.NumPoints = NumPoints;
            this.CardAction = CardAction;
            this.ClerkID = ClerkID;
            this.CheckNumber = CheckNumber;
            this.AccountType = AccountType;
            this.ResponseFormat = ResponseFormat;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="LoadRewardCardMoneyBatch", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class LoadRewardCardMoneyBatchRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantLorsaVexID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CustomerCardNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public decimal NumPoints;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string ClerkID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string CheckNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat;
        
        public LoadRewardCardMoneyBatchRequest() {
        }
        
        public LoadRewardCardMoneyBatchRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, string ClerkID, string CheckNumber, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
            this.UserCredentials = UserCredentials;
            this.MerchantLorsaVexID = MerchantLorsaVexID;
            this.CustomerCardNumber = CustomerCardNumber;
            this.NumPoints = NumPoints;
            this.CardAction = CardAction;
            this.ClerkID = ClerkID;
            this.CheckNumber = CheckNumber;
            this.AccountType = AccountType;
            this.ResponseFormat = ResponseFormat;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="LoadRewardCardMoneyBatchTest", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class LoadRewardCardMoneyBatchTestRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string Group_MerchantID_ClientSurrogate_Amount;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat;
        
        public LoadRewardCardMoneyBatchTestRequest() {
        }
        
        public LoadRewardCardMoneyBatchTestRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string Group_MerchantID_ClientSurrogate_Amount, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
            this.UserCredentials = UserCredentials;
            this.Group_MerchantID_ClientSurrogate_Amount = Group_MerchantID_ClientSurrogate_Amount;
            this.ResponseFormat = ResponseFormat;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AllCardGiftRewardData", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class AllCardGiftRewardDataRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string Number;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string MerchantID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string GroupNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string DateFrom;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string DateTo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public string SynergyServerLocation;
        
        public AllCardGiftRewardDataRequest() {
        }
        
        public AllCardGiftRewardDataRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string Number, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, string MerchantID, string GroupNumber, string DateFrom, string DateTo, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.Number = Number;
            this.AccountType = AccountType;
            this.MerchantID = MerchantID;
            this.GroupNumber = GroupNumber;
            this.DateFrom = DateFrom;
            this.DateTo = DateTo;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetTransactionDetails", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetTransactionDetailsRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string GroupNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string Merchant;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string DateFrom;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string DateTo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string TransType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public string SynergyServerLocation;
        
        public GetTransactionDetailsRequest() {
        }
        
        public GetTransactionDetailsRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string GroupNumber, string Merchant, string DateFrom, string DateTo, string TransType, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.GroupNumber = GroupNumber;
            this.Merchant = Merchant;
            this.DateFrom = DateFrom;
            this.DateTo = DateTo;
            this.TransType = TransType;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSingleClientTransactions", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetSingleClientTransactionsRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string GroupNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CardNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string SynergyServerLocation;
        
        public GetSingleClientTransactionsRequest() {
        }
        
        public GetSingleClientTransactionsRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string GroupNumber, string CardNumber, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.GroupNumber = GroupNumber;
            this.CardNumber = CardNumber;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateClientNotes", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class UpdateClientNotesRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string ClientNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string Note;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string SynergyServerLocation;
        
        public UpdateClientNotesRequest() {
        }
        
        public UpdateClientNotesRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string ClientNumber, string Note, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.ClientNumber = ClientNumber;
            this.Note = Note;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetClientNotes", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetClientNotesRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string ClientNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string FromDate;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string ToDate;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string SynergyServerLocation;
        
        public GetClientNotesRequest() {
        }
        
        public GetClientNotesRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string ClientNumber, string FromDate, string ToDate, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.ClientNumber = ClientNumber;
            this.FromDate = FromDate;
            this.ToDate = ToDate;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddPointsBatch", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class AddPointsBatchRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantLorsaVexID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CustomerCardNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public decimal NumPoints;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string ClerkID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string CheckNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public bool SurveyFlag;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=8)]
        public Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat;
        
        public AddPointsBatchRequest() {
        }
        
        public AddPointsBatchRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, string ClerkID, string CheckNumber, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, bool SurveyFlag, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
            this.UserCredentials = UserCredentials;
            this.MerchantLorsaVexID = MerchantLorsaVexID;
            this.CustomerCardNumber = CustomerCardNumber;
            this.NumPoints = NumPoints;
            this.CardAction = CardAction;
            this.ClerkID = ClerkID;
            this.CheckNumber = CheckNumber;
            this.AccountType = AccountType;
            this.SurveyFlag = SurveyFlag;
            this.ResponseFormat = ResponseFormat;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="VoidBatch", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class VoidBatchRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantLorsaVexID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CustomerCardNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string AuthNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string ClerkID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string CheckNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat;
        
        public VoidBatchRequest() {
        }
        
        public VoidBatchRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, string AuthNumber, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, string ClerkID, string CheckNumber, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
            this.UserCredentials = UserCredentials;
            this.MerchantLorsaVexID = MerchantLorsaVexID;
            this.CustomerCardNumber = CustomerCardNumber;
            this.AuthNumber = AuthNumber;
            this.CardAction = CardAction;
            this.ClerkID = ClerkID;
            this.CheckNumber = CheckNumber;
            this.AccountType = AccountType;
            this.ResponseFormat = ResponseFormat;
        }
    }
}
