namespace Pos.Loyalty.Synergy.SynergyClient {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="BalanceInquiryNewSwitch", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class BalanceInquiryNewSwitchRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantLorsaVexID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CustomerCardNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public decimal NumPoints;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public CardAction CardAction;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string ClerkID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string CheckNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public AccountType AccountType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public ResponseFormat ResponseFormat;
        
        public BalanceInquiryNewSwitchRequest() {
        }
        
        public BalanceInquiryNewSwitchRequest(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat) {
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="MergeClients", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class MergeClientsRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantLorsaVexID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string FromClient;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public AccountType AccountType1;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string NewClient;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public AccountType AccountType2;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public bool TransferRegInfo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public CardAction CardAction;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public ResponseFormat ResponseFormat;
        
        public MergeClientsRequest() {
        }
        
        public MergeClientsRequest(UserCredentials UserCredentials, string MerchantLorsaVexID, string FromClient, AccountType AccountType1, string NewClient, AccountType AccountType2, bool TransferRegInfo, CardAction CardAction, ResponseFormat ResponseFormat) {
            this.UserCredentials = UserCredentials;
            this.MerchantLorsaVexID = MerchantLorsaVexID;
            this.FromClient = FromClient;
            this.AccountType1 = AccountType1;
            this.NewClient = NewClient;
            this.AccountType2 = AccountType2;
            this.TransferRegInfo = TransferRegInfo;
            this.CardAction = CardAction;
            this.ResponseFormat = ResponseFormat;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="BalanceInquiryBatch", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class BalanceInquiryBatchRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantLorsaVexID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CustomerCardNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public decimal NumPoints;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public CardAction CardAction;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string ClerkID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string CheckNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public AccountType AccountType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public ResponseFormat ResponseFormat;
        
        public BalanceInquiryBatchRequest() {
        }
        
        public BalanceInquiryBatchRequest(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat) {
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Void", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class VoidRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantLorsaVexID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CustomerCardNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string AuthNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public CardAction CardAction;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string ClerkID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string CheckNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public AccountType AccountType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public ResponseFormat ResponseFormat;
        
        public VoidRequest() {
        }
        
        public VoidRequest(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, string AuthNumber, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat) {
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RedeemGiftCardOnlyToSynergyServer", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class RedeemGiftCardOnlyToSynergyServerRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantLorsaVexID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CustomerCardNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public decimal NumPoints;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public CardAction CardAction;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string ClerkID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string CheckNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public AccountType AccountType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=8)]
        public string SynergyServerLocation;
        
        public RedeemGiftCardOnlyToSynergyServerRequest() {
        }
        
        public RedeemGiftCardOnlyToSynergyServerRequest(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.MerchantLorsaVexID = MerchantLorsaVexID;
            this.CustomerCardNumber = CustomerCardNumber;
            this.NumPoints = NumPoints;
            this.CardAction = CardAction;
            this.ClerkID = ClerkID;
            this.CheckNumber = CheckNumber;
            this.AccountType = AccountType;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RedeemGiftCardOnlyReversalToSynergyServer", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class RedeemGiftCardOnlyReversalToSynergyServerRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantLorsaVexID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CustomerCardNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public decimal NumPoints;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public CardAction CardAction;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string ClerkID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string CheckNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public AccountType AccountType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=8)]
        public string SynergyServerLocation;
        
        public RedeemGiftCardOnlyReversalToSynergyServerRequest() {
        }
        
        public RedeemGiftCardOnlyReversalToSynergyServerRequest(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.MerchantLorsaVexID = MerchantLorsaVexID;
            this.CustomerCardNumber = CustomerCardNumber;
            this.NumPoints = NumPoints;
            this.CardAction = CardAction;
            this.ClerkID = ClerkID;
            this.CheckNumber = CheckNumber;
            this.AccountType = AccountType;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="LoadRewardCardMoneyToSynergyServer", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class LoadRewardCardMoneyToSynergyServerRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantLorsaVexID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CustomerCardNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public decimal NumPoints;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public CardAction CardAction;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string ClerkID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string CheckNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public AccountType AccountType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=8)]
        public string SynergyServerLocation;
        
        public LoadRewardCardMoneyToSynergyServerRequest() {
        }
        
        public LoadRewardCardMoneyToSynergyServerRequest(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.MerchantLorsaVexID = MerchantLorsaVexID;
            this.CustomerCardNumber = CustomerCardNumber;
            this.NumPoints = NumPoints;
            this.CardAction = CardAction;
            this.ClerkID = ClerkID;
            this.CheckNumber = CheckNumber;
            this.AccountType = AccountType;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DeductPointsToSynergyServer", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class DeductPointsToSynergyServerRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantLorsaVexID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CustomerCardNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public decimal NumPoints;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public CardAction CardAction;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string ClerkID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string CheckNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public AccountType AccountType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=8)]
        public string SynergyServerLocation;
        
        public DeductPointsToSynergyServerRequest() {
        }
        
        public DeductPointsToSynergyServerRequest(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.MerchantLorsaVexID = MerchantLorsaVexID;
            this.CustomerCardNumber = CustomerCardNumber;
            this.NumPoints = NumPoints;
            this.CardAction = CardAction;
            this.ClerkID = ClerkID;
            this.CheckNumber = CheckNumber;
            this.AccountType = AccountType;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddPointsToSynergyServer", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class AddPointsToSynergyServerRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantLorsaVexID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CustomerCardNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public decimal NumPoints;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public CardAction CardAction;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string ClerkID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string CheckNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public AccountType AccountType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public bool SurveyFlag;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=8)]
        public ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=9)]
        public string SynergyServerLocation;
        
        public AddPointsToSynergyServerRequest() {
        }
        
        public AddPointsToSynergyServerRequest(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, bool SurveyFlag, ResponseFormat ResponseFormat, string SynergyServerLocation) {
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
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
}
