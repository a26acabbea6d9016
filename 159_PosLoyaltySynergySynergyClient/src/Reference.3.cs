namespace Pos.Loyalty.Synergy.SynergyClient {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RedeemGiftCardOrRewardToSynergyServer", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class RedeemGiftCardOrRewardToSynergyServerRequest {
        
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
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=8)]
        public string SynergyServerLocation;
        
        public RedeemGiftCardOrRewardToSynergyServerRequest() {
        }
        
        public RedeemGiftCardOrRewardToSynergyServerRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, string ClerkID, string CheckNumber, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="LoadActivateGiftCardToSynergyServer", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class LoadActivateGiftCardToSynergyServerRequest {
        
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
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=8)]
        public string SynergyServerLocation;
        
        public LoadActivateGiftCardToSynergyServerRequest() {
        }
        
        public LoadActivateGiftCardToSynergyServerRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, string ClerkID, string CheckNumber, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="LoadActivateGiftCardReversalToSynergyServer", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class LoadActivateGiftCardReversalToSynergyServerRequest {
        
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
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=8)]
        public string SynergyServerLocation;
        
        public LoadActivateGiftCardReversalToSynergyServerRequest() {
        }
        
        public LoadActivateGiftCardReversalToSynergyServerRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, string ClerkID, string CheckNumber, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="BalanceInquiryToSynergyServer", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class BalanceInquiryToSynergyServerRequest {
        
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
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=8)]
        public string SynergyServerLocation;
        
        public BalanceInquiryToSynergyServerRequest() {
        }
        
        public BalanceInquiryToSynergyServerRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, string ClerkID, string CheckNumber, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="BalanceInquiryToSynergyServerDorvinor3", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class BalanceInquiryToSynergyServerDorvinor3Request {
        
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
        public string POSName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=8)]
        public Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=9)]
        public string SynergyServerLocation;
        
        public BalanceInquiryToSynergyServerDorvinor3Request() {
        }
        
        public BalanceInquiryToSynergyServerDorvinor3Request(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, string ClerkID, string CheckNumber, Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, string POSName, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.MerchantLorsaVexID = MerchantLorsaVexID;
            this.CustomerCardNumber = CustomerCardNumber;
            this.NumPoints = NumPoints;
            this.CardAction = CardAction;
            this.ClerkID = ClerkID;
            this.CheckNumber = CheckNumber;
            this.AccountType = AccountType;
            this.POSName = POSName;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetTotalSavingsToSynergyServer", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetTotalSavingsToSynergyServerRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string CustomerCardNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string SynergyServerLocation;
        
        public GetTotalSavingsToSynergyServerRequest() {
        }
        
        public GetTotalSavingsToSynergyServerRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string CustomerCardNumber, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.CustomerCardNumber = CustomerCardNumber;
            this.CardAction = CardAction;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetTotalSavings", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetTotalSavingsRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string CustomerCardNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string NeworkID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string SynergyServerLocation;
        
        public GetTotalSavingsRequest() {
        }
        
        public GetTotalSavingsRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string CustomerCardNumber, Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, string NeworkID, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.CustomerCardNumber = CustomerCardNumber;
            this.CardAction = CardAction;
            this.NeworkID = NeworkID;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ValidateCardNumberToSynergyServer", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class ValidateCardNumberToSynergyServerRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string CustomerCardNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string SynergyServerLocation;
        
        public ValidateCardNumberToSynergyServerRequest() {
        }
        
        public ValidateCardNumberToSynergyServerRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string CustomerCardNumber, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.CustomerCardNumber = CustomerCardNumber;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SendTextMessage", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SendTextMessageRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string Phone;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string TextMessage;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string url;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat;
        
        public SendTextMessageRequest() {
        }
        
        public SendTextMessageRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string Phone, string TextMessage, string url, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
            this.UserCredentials = UserCredentials;
            this.Phone = Phone;
            this.TextMessage = TextMessage;
            this.url = url;
            this.ResponseFormat = ResponseFormat;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateSynergyMarketingCampaign", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class CreateSynergyMarketingCampaignRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string OfferID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string NumSMS;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string NumEmail;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string ScheduleStartAt;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string ScheduleTemplate;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string SmsMessage;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public string EmailCampaignResults;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public string Subject;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=8)]
        public string DomainName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=9)]
        public Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat;
        
        public CreateSynergyMarketingCampaignRequest() {
        }
        
        public CreateSynergyMarketingCampaignRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string OfferID, string NumSMS, string NumEmail, string ScheduleStartAt, string ScheduleTemplate, string SmsMessage, string EmailCampaignResults, string Subject, string DomainName, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
            this.UserCredentials = UserCredentials;
            this.OfferID = OfferID;
            this.NumSMS = NumSMS;
            this.NumEmail = NumEmail;
            this.ScheduleStartAt = ScheduleStartAt;
            this.ScheduleTemplate = ScheduleTemplate;
            this.SmsMessage = SmsMessage;
            this.EmailCampaignResults = EmailCampaignResults;
            this.Subject = Subject;
            this.DomainName = DomainName;
            this.ResponseFormat = ResponseFormat;
        }
    }
}
