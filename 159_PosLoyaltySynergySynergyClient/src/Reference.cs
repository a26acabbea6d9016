namespace Pos.Loyalty.Synergy.SynergyClient {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddPointsorRedeemReward", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class AddPointsorRedeemRewardRequest
    {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantLorsaVexID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CustomerCardNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public decimal GrossSale;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public CardAction CardAction;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string ClerkID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string CheckNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public decimal RewardAmount;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public string ReferralNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=8)]
        public string POSName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=9)]
        public AccountType AccountType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=10)]
        public ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=11)]
        public string SynergyServerLocation;
        
        public AddPointsorRedeemRewardRequest() {
        }
        
        public AddPointsorRedeemRewardRequest(
                    Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, 
                    string MerchantLorsaVexID, 
                    string CustomerCardNumber, 
                    decimal GrossSale, 
                    Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, 
                    string ClerkID, 
                    string CheckNumber, 
                    decimal RewardAmount, 
                    string ReferralNumber, 
                    string POSName, 
                    Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, 
                    Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, 
                    string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.MerchantLorsaVexID = MerchantLorsaVexID;
            this.CustomerCardNumber = CustomerCardNumber;
            this.GrossSale = GrossSale;
            this.CardAction = CardAction;
            this.ClerkID = ClerkID;
            this.CheckNumber = CheckNumber;
            this.RewardAmount = RewardAmount;
            this.ReferralNumber = ReferralNumber;
            this.POSName = POSName;
            this.AccountType = AccountType;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddPointsorRedeemRewardWithNet", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class AddPointsorRedeemRewardWithNetRequest
    {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantLorsaVexID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CustomerCardNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public decimal GrossSale;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public decimal NetSale;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public CardAction CardAction;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string ClerkID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public string CheckNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public decimal RewardAmount;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=8)]
        public string ReferralNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=9)]
        public string POSName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=10)]
        public AccountType AccountType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=11)]
        public ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=12)]
        public string SynergyServerLocation;
        
        public AddPointsorRedeemRewardWithNetRequest() {
        }
        
        public AddPointsorRedeemRewardWithNetRequest(
                    Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, 
                    string MerchantLorsaVexID, 
                    string CustomerCardNumber, 
                    decimal GrossSale, 
                    decimal NetSale, 
                    Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, 
                    string ClerkID, 
                    string CheckNumber, 
                    decimal RewardAmount, 
                    string ReferralNumber, 
                    string POSName, 
                    Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, 
                    Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, 
                    string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.MerchantLorsaVexID = MerchantLorsaVexID;
            this.CustomerCardNumber = CustomerCardNumber;
            this.GrossSale = GrossSale;
            this.NetSale = NetSale;
            this.CardAction = CardAction;
            this.ClerkID = ClerkID;
            this.CheckNumber = CheckNumber;
            this.RewardAmount = RewardAmount;
            this.ReferralNumber = ReferralNumber;
            this.POSName = POSName;
            this.AccountType = AccountType;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddPointsorRedeemRewardReversal", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class AddPointsorRedeemRewardReversalRequest
    {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantLorsaVexID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CustomerCardNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public decimal GrossSale;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public CardAction CardAction;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string ClerkID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string CheckNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public decimal RewardAmount;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public string ReferralNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=8)]
        public string POSName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=9)]
        public AccountType AccountType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=10)]
        public ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=11)]
        public string SynergyServerLocation;
        
        public AddPointsorRedeemRewardReversalRequest() {
        }
        
        public AddPointsorRedeemRewardReversalRequest(
                    Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, 
                    string MerchantLorsaVexID, 
                    string CustomerCardNumber, 
                    decimal GrossSale, 
                    Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, 
                    string ClerkID, 
                    string CheckNumber, 
                    decimal RewardAmount, 
                    string ReferralNumber, 
                    string POSName, 
                    Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, 
                    Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, 
                    string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.MerchantLorsaVexID = MerchantLorsaVexID;
            this.CustomerCardNumber = CustomerCardNumber;
            this.GrossSale = GrossSale;
            this.CardAction = CardAction;
            this.ClerkID = ClerkID;
            this.CheckNumber = CheckNumber;
            this.RewardAmount = RewardAmount;
            this.ReferralNumber = ReferralNumber;
            this.POSName = POSName;
            this.AccountType = AccountType;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddPointsorRedeemRewardWithPoints", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class AddPointsorRedeemRewardWithPointsRequest
    {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantLorsaVexID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CustomerCardNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public decimal GrossSale;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public CardAction CardAction;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string ClerkID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string CheckNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public decimal RewardAmount;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public decimal Points;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=8)]
        public string ReferralNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=9)]
        public string POSName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=10)]
        public AccountType AccountType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=11)]
        public ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=12)]
        public string SynergyServerLocation;
        
        public AddPointsorRedeemRewardWithPointsRequest() {
        }
        
        public AddPointsorRedeemRewardWithPointsRequest(
                    Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, 
                    string MerchantLorsaVexID, 
                    string CustomerCardNumber, 
                    decimal GrossSale, 
                    Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, 
                    string ClerkID, 
                    string CheckNumber, 
                    decimal RewardAmount, 
                    decimal Points, 
                    string ReferralNumber, 
                    string POSName, 
                    Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, 
                    Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, 
                    string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.MerchantLorsaVexID = MerchantLorsaVexID;
            this.CustomerCardNumber = CustomerCardNumber;
            this.GrossSale = GrossSale;
            this.CardAction = CardAction;
            this.ClerkID = ClerkID;
            this.CheckNumber = CheckNumber;
            this.RewardAmount = RewardAmount;
            this.Points = Points;
            this.ReferralNumber = ReferralNumber;
            this.POSName = POSName;
            this.AccountType = AccountType;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RedeemGiftCardOrRewardWithReferral", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class RedeemGiftCardOrRewardWithReferralRequest
    {
        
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
        public string ReferralNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public AccountType AccountType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=8)]
        public ResponseFormat ResponseFormat;
        
        public RedeemGiftCardOrRewardWithReferralRequest() {
        }
        
        public RedeemGiftCardOrRewardWithReferralRequest(
                    Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, 
                    string MerchantLorsaVexID, 
                    string CustomerCardNumber, 
                    decimal NumPoints, 
                    Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, 
                    string ClerkID, 
                    string CheckNumber, 
                    string ReferralNumber, 
                    Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, 
                    Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
            this.UserCredentials = UserCredentials;
            this.MerchantLorsaVexID = MerchantLorsaVexID;
            this.CustomerCardNumber = CustomerCardNumber;
            this.NumPoints = NumPoints;
            this.CardAction = CardAction;
            this.ClerkID = ClerkID;
            this.CheckNumber = CheckNumber;
            this.ReferralNumber = ReferralNumber;
            this.AccountType = AccountType;
            this.ResponseFormat = ResponseFormat;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RedeemGiftCardOrRewardBatch", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class RedeemGiftCardOrRewardBatchRequest
    {
        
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
        
        public RedeemGiftCardOrRewardBatchRequest() {
        }
        
        public RedeemGiftCardOrRewardBatchRequest(
                    Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, 
                    string MerchantLorsaVexID, 
                    string CustomerCardNumber, 
                    decimal NumPoints, 
                    Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, 
                    string ClerkID, 
                    string CheckNumber, 
                    Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, 
                    Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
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
    [System.ServiceModel.MessageContractAttribute(WrapperName="LoadActivateGiftCard", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class LoadActivateGiftCardRequest
    {
        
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
        
        public LoadActivateGiftCardRequest() {
        }
        
        public LoadActivateGiftCardRequest(
                    Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, 
                    string MerchantLorsaVexID, 
                    string CustomerCardNumber, 
                    decimal NumPoints, 
                    Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, 
                    string ClerkID, 
                    string CheckNumber, 
                    Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, 
                    Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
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
    [System.ServiceModel.MessageContractAttribute(WrapperName="BalanceInquiry", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class BalanceInquiryRequest
    {
        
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
        
        public BalanceInquiryRequest() {
        }
        
        public BalanceInquiryRequest(
                    Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, 
                    string MerchantLorsaVexID, 
                    string CustomerCardNumber, 
                    decimal NumPoints, 
                    Pos.Loyalty.Synergy.SynergyClient.CardAction CardAction, 
                    string ClerkID, 
                    string CheckNumber, 
                    Pos.Loyalty.Synergy.SynergyClient.AccountType AccountType, 
                    Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat) {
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
}
