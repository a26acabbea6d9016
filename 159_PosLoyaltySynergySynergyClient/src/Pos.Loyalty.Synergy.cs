namespace Pos.Loyalty.Synergy.SynergyClient {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class SynergyServiceClient : System.ServiceModel.ClientBase<SynergyService>, SynergyService {
        
        public SynergyServiceClient() {
        }
        
        public SynergyServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SynergyServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SynergyServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SynergyServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WOMUnLinkCardsResponse SynergyService.WOMUnLinkCards(WOMUnLinkCardsRequest request) {
            return base.Channel.WOMUnLinkCards(request);
        }
        
        public string WOMUnLinkCards(UserCredentials UserCredentials, string MerchantLorsaVexID, CardAction CardAction, string CommaSeparatedCardsToUnLink, ResponseFormat ResponseFormat) {
            WOMUnLinkCardsRequest inValue = new WOMUnLinkCardsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CardAction = CardAction;
            inValue.CommaSeparatedCardsToUnLink = CommaSeparatedCardsToUnLink;
            inValue.ResponseFormat = ResponseFormat;
            WOMUnLinkCardsResponse retVal = ((SynergyService)(this)).WOMUnLinkCards(inValue);
            return retVal.WOMUnLinkCardsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<WOMUnLinkCardsResponse> SynergyService.WOMUnLinkCardsAsync(WOMUnLinkCardsRequest request) {
            return base.Channel.WOMUnLinkCardsAsync(request);
        }
        
        public System.Threading.Tasks.Task<WOMUnLinkCardsResponse> WOMUnLinkCardsAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, CardAction CardAction, string CommaSeparatedCardsToUnLink, ResponseFormat ResponseFormat) {
            WOMUnLinkCardsRequest inValue = new WOMUnLinkCardsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CardAction = CardAction;
            inValue.CommaSeparatedCardsToUnLink = CommaSeparatedCardsToUnLink;
            inValue.ResponseFormat = ResponseFormat;
            return ((SynergyService)(this)).WOMUnLinkCardsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WOMCardholderReportResponse SynergyService.WOMCardholderReport(WOMCardholderReportRequest request) {
            return base.Channel.WOMCardholderReport(request);
        }
        
        public string WOMCardholderReport(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, System.DateTime FromDate, System.DateTime ToDate, CardAction CardAction, ResponseFormat ResponseFormat) {
            WOMCardholderReportRequest inValue = new WOMCardholderReportRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.FromDate = FromDate;
            inValue.ToDate = ToDate;
            inValue.CardAction = CardAction;
            inValue.ResponseFormat = ResponseFormat;
            WOMCardholderReportResponse retVal = ((SynergyService)(this)).WOMCardholderReport(inValue);
            return retVal.WOMCardholderReportResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<WOMCardholderReportResponse> SynergyService.WOMCardholderReportAsync(WOMCardholderReportRequest request) {
            return base.Channel.WOMCardholderReportAsync(request);
        }
        
        public System.Threading.Tasks.Task<WOMCardholderReportResponse> WOMCardholderReportAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, System.DateTime FromDate, System.DateTime ToDate, CardAction CardAction, ResponseFormat ResponseFormat) {
            WOMCardholderReportRequest inValue = new WOMCardholderReportRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.FromDate = FromDate;
            inValue.ToDate = ToDate;
            inValue.CardAction = CardAction;
            inValue.ResponseFormat = ResponseFormat;
            return ((SynergyService)(this)).WOMCardholderReportAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WOMSummaryReportResponse SynergyService.WOMSummaryReport(WOMSummaryReportRequest request) {
            return base.Channel.WOMSummaryReport(request);
        }
        
        public string WOMSummaryReport(UserCredentials UserCredentials, string MerchantLorsaVexID, System.DateTime FromDate, System.DateTime ToDate, ResponseFormat ResponseFormat) {
            WOMSummaryReportRequest inValue = new WOMSummaryReportRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.FromDate = FromDate;
            inValue.ToDate = ToDate;
            inValue.ResponseFormat = ResponseFormat;
            WOMSummaryReportResponse retVal = ((SynergyService)(this)).WOMSummaryReport(inValue);
            return retVal.WOMSummaryReportResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<WOMSummaryReportResponse> SynergyService.WOMSummaryReportAsync(WOMSummaryReportRequest request) {
            return base.Channel.WOMSummaryReportAsync(request);
        }
        
        public System.Threading.Tasks.Task<WOMSummaryReportResponse> WOMSummaryReportAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, System.DateTime FromDate, System.DateTime ToDate, ResponseFormat ResponseFormat) {
            WOMSummaryReportRequest inValue = new WOMSummaryReportRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.FromDate = FromDate;
            inValue.ToDate = ToDate;
            inValue.ResponseFormat = ResponseFormat;
            return ((SynergyService)(this)).WOMSummaryReportAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RedeemGiftCardOrRewardResponse SynergyService.RedeemGiftCardOrReward(RedeemGiftCardOrRewardRequest request) {
            return base.Channel.RedeemGiftCardOrReward(request);
        }
        
        public string RedeemGiftCardOrReward(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat) {
            RedeemGiftCardOrRewardRequest inValue = new RedeemGiftCardOrRewardRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            RedeemGiftCardOrRewardResponse retVal = ((SynergyService)(this)).RedeemGiftCardOrReward(inValue);
            return retVal.RedeemGiftCardOrRewardResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<RedeemGiftCardOrRewardResponse> SynergyService.RedeemGiftCardOrRewardAsync(RedeemGiftCardOrRewardRequest request) {
            return base.Channel.RedeemGiftCardOrRewardAsync(request);
        }
        
        public System.Threading.Tasks.Task<RedeemGiftCardOrRewardResponse> RedeemGiftCardOrRewardAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat) {
            RedeemGiftCardOrRewardRequest inValue = new RedeemGiftCardOrRewardRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            return ((SynergyService)(this)).RedeemGiftCardOrRewardAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddPointsorRedeemRewardResponse SynergyService.AddPointsorRedeemReward(AddPointsorRedeemRewardRequest request) {
            return base.Channel.AddPointsorRedeemReward(request);
        }
        
        public string AddPointsorRedeemReward(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal GrossSale, CardAction CardAction, string ClerkID, string CheckNumber, decimal RewardAmount, string ReferralNumber, string POSName, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            AddPointsorRedeemRewardRequest inValue = new AddPointsorRedeemRewardRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.GrossSale = GrossSale;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.RewardAmount = RewardAmount;
            inValue.ReferralNumber = ReferralNumber;
            inValue.POSName = POSName;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            AddPointsorRedeemRewardResponse retVal = ((SynergyService)(this)).AddPointsorRedeemReward(inValue);
            return retVal.AddPointsorRedeemRewardResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddPointsorRedeemRewardResponse> SynergyService.AddPointsorRedeemRewardAsync(AddPointsorRedeemRewardRequest request) {
            return base.Channel.AddPointsorRedeemRewardAsync(request);
        }
        
        public System.Threading.Tasks.Task<AddPointsorRedeemRewardResponse> AddPointsorRedeemRewardAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal GrossSale, CardAction CardAction, string ClerkID, string CheckNumber, decimal RewardAmount, string ReferralNumber, string POSName, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            AddPointsorRedeemRewardRequest inValue = new AddPointsorRedeemRewardRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.GrossSale = GrossSale;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.RewardAmount = RewardAmount;
            inValue.ReferralNumber = ReferralNumber;
            inValue.POSName = POSName;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).AddPointsorRedeemRewardAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddPointsorRedeemRewardWithNetResponse SynergyService.AddPointsorRedeemRewardWithNet(AddPointsorRedeemRewardWithNetRequest request) {
            return base.Channel.AddPointsorRedeemRewardWithNet(request);
        }
        
        public string AddPointsorRedeemRewardWithNet(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal GrossSale, decimal NetSale, CardAction CardAction, string ClerkID, string CheckNumber, decimal RewardAmount, string ReferralNumber, string POSName, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            AddPointsorRedeemRewardWithNetRequest inValue = new AddPointsorRedeemRewardWithNetRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.GrossSale = GrossSale;
            inValue.NetSale = NetSale;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.RewardAmount = RewardAmount;
            inValue.ReferralNumber = ReferralNumber;
            inValue.POSName = POSName;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            AddPointsorRedeemRewardWithNetResponse retVal = ((SynergyService)(this)).AddPointsorRedeemRewardWithNet(inValue);
            return retVal.AddPointsorRedeemRewardWithNetResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddPointsorRedeemRewardWithNetResponse> SynergyService.AddPointsorRedeemRewardWithNetAsync(AddPointsorRedeemRewardWithNetRequest request) {
            return base.Channel.AddPointsorRedeemRewardWithNetAsync(request);
        }
        
        public System.Threading.Tasks.Task<AddPointsorRedeemRewardWithNetResponse> AddPointsorRedeemRewardWithNetAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal GrossSale, decimal NetSale, CardAction CardAction, string ClerkID, string CheckNumber, decimal RewardAmount, string ReferralNumber, string POSName, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            AddPointsorRedeemRewardWithNetRequest inValue = new AddPointsorRedeemRewardWithNetRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.GrossSale = GrossSale;
            inValue.NetSale = NetSale;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.RewardAmount = RewardAmount;
            inValue.ReferralNumber = ReferralNumber;
            inValue.POSName = POSName;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).AddPointsorRedeemRewardWithNetAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddPointsorRedeemRewardReversalResponse SynergyService.AddPointsorRedeemRewardReversal(AddPointsorRedeemRewardReversalRequest request) {
            return base.Channel.AddPointsorRedeemRewardReversal(request);
        }
        
        public string AddPointsorRedeemRewardReversal(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal GrossSale, CardAction CardAction, string ClerkID, string CheckNumber, decimal RewardAmount, string ReferralNumber, string POSName, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            AddPointsorRedeemRewardReversalRequest inValue = new AddPointsorRedeemRewardReversalRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.GrossSale = GrossSale;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.RewardAmount = RewardAmount;
            inValue.ReferralNumber = ReferralNumber;
            inValue.POSName = POSName;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            AddPointsorRedeemRewardReversalResponse retVal = ((SynergyService)(this)).AddPointsorRedeemRewardReversal(inValue);
            return retVal.AddPointsorRedeemRewardReversalResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddPointsorRedeemRewardReversalResponse> SynergyService.AddPointsorRedeemRewardReversalAsync(AddPointsorRedeemRewardReversalRequest request) {
            return base.Channel.AddPointsorRedeemRewardReversalAsync(request);
        }
        
        public System.Threading.Tasks.Task<AddPointsorRedeemRewardReversalResponse> AddPointsorRedeemRewardReversalAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal GrossSale, CardAction CardAction, string ClerkID, string CheckNumber, decimal RewardAmount, string ReferralNumber, string POSName, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            AddPointsorRedeemRewardReversalRequest inValue = new AddPointsorRedeemRewardReversalRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.GrossSale = GrossSale;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.RewardAmount = RewardAmount;
            inValue.ReferralNumber = ReferralNumber;
            inValue.POSName = POSName;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).AddPointsorRedeemRewardReversalAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddPointsorRedeemRewardWithPointsResponse SynergyService.AddPointsorRedeemRewardWithPoints(AddPointsorRedeemRewardWithPointsRequest request) {
            return base.Channel.AddPointsorRedeemRewardWithPoints(request);
        }
        
        public string AddPointsorRedeemRewardWithPoints(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal GrossSale, CardAction CardAction, string ClerkID, string CheckNumber, decimal RewardAmount, decimal Points, string ReferralNumber, string POSName, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            AddPointsorRedeemRewardWithPointsRequest inValue = new AddPointsorRedeemRewardWithPointsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.GrossSale = GrossSale;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.RewardAmount = RewardAmount;
            inValue.Points = Points;
            inValue.ReferralNumber = ReferralNumber;
            inValue.POSName = POSName;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            AddPointsorRedeemRewardWithPointsResponse retVal = ((SynergyService)(this)).AddPointsorRedeemRewardWithPoints(inValue);
            return retVal.AddPointsorRedeemRewardWithPointsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddPointsorRedeemRewardWithPointsResponse> SynergyService.AddPointsorRedeemRewardWithPointsAsync(AddPointsorRedeemRewardWithPointsRequest request) {
            return base.Channel.AddPointsorRedeemRewardWithPointsAsync(request);
        }
        
        public System.Threading.Tasks.Task<AddPointsorRedeemRewardWithPointsResponse> AddPointsorRedeemRewardWithPointsAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal GrossSale, CardAction CardAction, string ClerkID, string CheckNumber, decimal RewardAmount, decimal Points, string ReferralNumber, string POSName, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            AddPointsorRedeemRewardWithPointsRequest inValue = new AddPointsorRedeemRewardWithPointsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.GrossSale = GrossSale;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.RewardAmount = RewardAmount;
            inValue.Points = Points;
            inValue.ReferralNumber = ReferralNumber;
            inValue.POSName = POSName;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).AddPointsorRedeemRewardWithPointsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RedeemGiftCardOrRewardWithReferralResponse SynergyService.RedeemGiftCardOrRewardWithReferral(RedeemGiftCardOrRewardWithReferralRequest request) {
            return base.Channel.RedeemGiftCardOrRewardWithReferral(request);
        }
        
        public string RedeemGiftCardOrRewardWithReferral(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, string ReferralNumber, AccountType AccountType, ResponseFormat ResponseFormat) {
            RedeemGiftCardOrRewardWithReferralRequest inValue = new RedeemGiftCardOrRewardWithReferralRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.ReferralNumber = ReferralNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            RedeemGiftCardOrRewardWithReferralResponse retVal = ((SynergyService)(this)).RedeemGiftCardOrRewardWithReferral(inValue);
            return retVal.RedeemGiftCardOrRewardWithReferralResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<RedeemGiftCardOrRewardWithReferralResponse> SynergyService.RedeemGiftCardOrRewardWithReferralAsync(RedeemGiftCardOrRewardWithReferralRequest request) {
            return base.Channel.RedeemGiftCardOrRewardWithReferralAsync(request);
        }
        
        public System.Threading.Tasks.Task<RedeemGiftCardOrRewardWithReferralResponse> RedeemGiftCardOrRewardWithReferralAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, string ReferralNumber, AccountType AccountType, ResponseFormat ResponseFormat) {
            RedeemGiftCardOrRewardWithReferralRequest inValue = new RedeemGiftCardOrRewardWithReferralRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.ReferralNumber = ReferralNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            return ((SynergyService)(this)).RedeemGiftCardOrRewardWithReferralAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RedeemGiftCardOrRewardBatchResponse SynergyService.RedeemGiftCardOrRewardBatch(RedeemGiftCardOrRewardBatchRequest request) {
            return base.Channel.RedeemGiftCardOrRewardBatch(request);
        }
        
        public string RedeemGiftCardOrRewardBatch(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat) {
            RedeemGiftCardOrRewardBatchRequest inValue = new RedeemGiftCardOrRewardBatchRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            RedeemGiftCardOrRewardBatchResponse retVal = ((SynergyService)(this)).RedeemGiftCardOrRewardBatch(inValue);
            return retVal.RedeemGiftCardOrRewardBatchResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<RedeemGiftCardOrRewardBatchResponse> SynergyService.RedeemGiftCardOrRewardBatchAsync(RedeemGiftCardOrRewardBatchRequest request) {
            return base.Channel.RedeemGiftCardOrRewardBatchAsync(request);
        }
        
        public System.Threading.Tasks.Task<RedeemGiftCardOrRewardBatchResponse> RedeemGiftCardOrRewardBatchAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat) {
            RedeemGiftCardOrRewardBatchRequest inValue = new RedeemGiftCardOrRewardBatchRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            return ((SynergyService)(this)).RedeemGiftCardOrRewardBatchAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        LoadActivateGiftCardResponse SynergyService.LoadActivateGiftCard(LoadActivateGiftCardRequest request) {
            return base.Channel.LoadActivateGiftCard(request);
        }
        
        public string LoadActivateGiftCard(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat) {
            LoadActivateGiftCardRequest inValue = new LoadActivateGiftCardRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            LoadActivateGiftCardResponse retVal = ((SynergyService)(this)).LoadActivateGiftCard(inValue);
            return retVal.LoadActivateGiftCardResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<LoadActivateGiftCardResponse> SynergyService.LoadActivateGiftCardAsync(LoadActivateGiftCardRequest request) {
            return base.Channel.LoadActivateGiftCardAsync(request);
        }
        
        public System.Threading.Tasks.Task<LoadActivateGiftCardResponse> LoadActivateGiftCardAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat) {
            LoadActivateGiftCardRequest inValue = new LoadActivateGiftCardRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            return ((SynergyService)(this)).LoadActivateGiftCardAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BalanceInquiryResponse SynergyService.BalanceInquiry(BalanceInquiryRequest request) {
            return base.Channel.BalanceInquiry(request);
        }
        
        public string BalanceInquiry(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat) {
            BalanceInquiryRequest inValue = new BalanceInquiryRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            BalanceInquiryResponse retVal = ((SynergyService)(this)).BalanceInquiry(inValue);
            return retVal.BalanceInquiryResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<BalanceInquiryResponse> SynergyService.BalanceInquiryAsync(BalanceInquiryRequest request) {
            return base.Channel.BalanceInquiryAsync(request);
        }
        
        public System.Threading.Tasks.Task<BalanceInquiryResponse> BalanceInquiryAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat) {
            BalanceInquiryRequest inValue = new BalanceInquiryRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            return ((SynergyService)(this)).BalanceInquiryAsync(inValue);
        }
    }
}
