namespace Pos.Loyalty.Synergy.SynergyClient {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="SynergyClient.SynergyService")]
    public interface SynergyService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/WOMUnLinkCards", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.WOMUnLinkCardsResponse WOMUnLinkCards(Pos.Loyalty.Synergy.SynergyClient.WOMUnLinkCardsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/WOMUnLinkCards", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.WOMUnLinkCardsResponse> WOMUnLinkCardsAsync(Pos.Loyalty.Synergy.SynergyClient.WOMUnLinkCardsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/WOMCardholderReport", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.WOMCardholderReportResponse WOMCardholderReport(Pos.Loyalty.Synergy.SynergyClient.WOMCardholderReportRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/WOMCardholderReport", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.WOMCardholderReportResponse> WOMCardholderReportAsync(Pos.Loyalty.Synergy.SynergyClient.WOMCardholderReportRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/WOMSummaryReport", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.WOMSummaryReportResponse WOMSummaryReport(Pos.Loyalty.Synergy.SynergyClient.WOMSummaryReportRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/WOMSummaryReport", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.WOMSummaryReportResponse> WOMSummaryReportAsync(Pos.Loyalty.Synergy.SynergyClient.WOMSummaryReportRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RedeemGiftCardOrReward", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOrRewardResponse RedeemGiftCardOrReward(Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOrRewardRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RedeemGiftCardOrReward", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOrRewardResponse> RedeemGiftCardOrRewardAsync(Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOrRewardRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddPointsorRedeemReward", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.AddPointsorRedeemRewardResponse AddPointsorRedeemReward(Pos.Loyalty.Synergy.SynergyClient.AddPointsorRedeemRewardRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddPointsorRedeemReward", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.AddPointsorRedeemRewardResponse> AddPointsorRedeemRewardAsync(Pos.Loyalty.Synergy.SynergyClient.AddPointsorRedeemRewardRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddPointsorRedeemRewardWithNet", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.AddPointsorRedeemRewardWithNetResponse AddPointsorRedeemRewardWithNet(Pos.Loyalty.Synergy.SynergyClient.AddPointsorRedeemRewardWithNetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddPointsorRedeemRewardWithNet", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.AddPointsorRedeemRewardWithNetResponse> AddPointsorRedeemRewardWithNetAsync(Pos.Loyalty.Synergy.SynergyClient.AddPointsorRedeemRewardWithNetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddPointsorRedeemRewardReversal", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.AddPointsorRedeemRewardReversalResponse AddPointsorRedeemRewardReversal(Pos.Loyalty.Synergy.SynergyClient.AddPointsorRedeemRewardReversalRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddPointsorRedeemRewardReversal", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.AddPointsorRedeemRewardReversalResponse> AddPointsorRedeemRewardReversalAsync(Pos.Loyalty.Synergy.SynergyClient.AddPointsorRedeemRewardReversalRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddPointsorRedeemRewardWithPoints", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.AddPointsorRedeemRewardWithPointsResponse AddPointsorRedeemRewardWithPoints(Pos.Loyalty.Synergy.SynergyClient.AddPointsorRedeemRewardWithPointsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddPointsorRedeemRewardWithPoints", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.AddPointsorRedeemRewardWithPointsResponse> AddPointsorRedeemRewardWithPointsAsync(Pos.Loyalty.Synergy.SynergyClient.AddPointsorRedeemRewardWithPointsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RedeemGiftCardOrRewardWithReferral", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOrRewardWithReferralResponse RedeemGiftCardOrRewardWithReferral(Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOrRewardWithReferralRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RedeemGiftCardOrRewardWithReferral", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOrRewardWithReferralResponse> RedeemGiftCardOrRewardWithReferralAsync(Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOrRewardWithReferralRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RedeemGiftCardOrRewardBatch", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOrRewardBatchResponse RedeemGiftCardOrRewardBatch(Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOrRewardBatchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RedeemGiftCardOrRewardBatch", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOrRewardBatchResponse> RedeemGiftCardOrRewardBatchAsync(Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOrRewardBatchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LoadActivateGiftCard", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.LoadActivateGiftCardResponse LoadActivateGiftCard(Pos.Loyalty.Synergy.SynergyClient.LoadActivateGiftCardRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LoadActivateGiftCard", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.LoadActivateGiftCardResponse> LoadActivateGiftCardAsync(Pos.Loyalty.Synergy.SynergyClient.LoadActivateGiftCardRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BalanceInquiry", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryResponse BalanceInquiry(Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BalanceInquiry", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryResponse> BalanceInquiryAsync(Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BalanceInquiryNewSwitch", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryNewSwitchResponse BalanceInquiryNewSwitch(Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryNewSwitchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BalanceInquiryNewSwitch", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryNewSwitchResponse> BalanceInquiryNewSwitchAsync(Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryNewSwitchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/MergeClients", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.MergeClientsResponse MergeClients(Pos.Loyalty.Synergy.SynergyClient.MergeClientsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/MergeClients", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.MergeClientsResponse> MergeClientsAsync(Pos.Loyalty.Synergy.SynergyClient.MergeClientsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BalanceInquiryBatch", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryBatchResponse BalanceInquiryBatch(Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryBatchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BalanceInquiryBatch", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryBatchResponse> BalanceInquiryBatchAsync(Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryBatchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Void", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.VoidResponse Void(Pos.Loyalty.Synergy.SynergyClient.VoidRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Void", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.VoidResponse> VoidAsync(Pos.Loyalty.Synergy.SynergyClient.VoidRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RedeemGiftCardOnlyToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyToSynergyServerResponse RedeemGiftCardOnlyToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RedeemGiftCardOnlyToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyToSynergyServerResponse> RedeemGiftCardOnlyToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RedeemGiftCardOnlyReversalToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyReversalToSynergyServerResponse RedeemGiftCardOnlyReversalToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyReversalToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RedeemGiftCardOnlyReversalToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyReversalToSynergyServerResponse> RedeemGiftCardOnlyReversalToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyReversalToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LoadRewardCardMoneyToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyToSynergyServerResponse LoadRewardCardMoneyToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LoadRewardCardMoneyToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyToSynergyServerResponse> LoadRewardCardMoneyToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DeductPointsToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.DeductPointsToSynergyServerResponse DeductPointsToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.DeductPointsToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DeductPointsToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.DeductPointsToSynergyServerResponse> DeductPointsToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.DeductPointsToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddPointsToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.AddPointsToSynergyServerResponse AddPointsToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.AddPointsToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddPointsToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.AddPointsToSynergyServerResponse> AddPointsToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.AddPointsToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RedeemGiftCardOrRewardToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOrRewardToSynergyServerResponse RedeemGiftCardOrRewardToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOrRewardToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RedeemGiftCardOrRewardToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOrRewardToSynergyServerResponse> RedeemGiftCardOrRewardToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOrRewardToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LoadActivateGiftCardToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.LoadActivateGiftCardToSynergyServerResponse LoadActivateGiftCardToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.LoadActivateGiftCardToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LoadActivateGiftCardToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.LoadActivateGiftCardToSynergyServerResponse> LoadActivateGiftCardToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.LoadActivateGiftCardToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LoadActivateGiftCardReversalToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.LoadActivateGiftCardReversalToSynergyServerResponse LoadActivateGiftCardReversalToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.LoadActivateGiftCardReversalToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LoadActivateGiftCardReversalToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.LoadActivateGiftCardReversalToSynergyServerResponse> LoadActivateGiftCardReversalToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.LoadActivateGiftCardReversalToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BalanceInquiryToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryToSynergyServerResponse BalanceInquiryToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BalanceInquiryToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryToSynergyServerResponse> BalanceInquiryToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BalanceInquiryToSynergyServerDorvinor3", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryToSynergyServerDorvinor3Response BalanceInquiryToSynergyServerDorvinor3(Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryToSynergyServerDorvinor3Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BalanceInquiryToSynergyServerDorvinor3", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryToSynergyServerDorvinor3Response> BalanceInquiryToSynergyServerDorvinor3Async(Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryToSynergyServerDorvinor3Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetTotalSavingsToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetTotalSavingsToSynergyServerResponse GetTotalSavingsToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.GetTotalSavingsToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetTotalSavingsToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetTotalSavingsToSynergyServerResponse> GetTotalSavingsToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.GetTotalSavingsToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetTotalSavings", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetTotalSavingsResponse GetTotalSavings(Pos.Loyalty.Synergy.SynergyClient.GetTotalSavingsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetTotalSavings", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetTotalSavingsResponse> GetTotalSavingsAsync(Pos.Loyalty.Synergy.SynergyClient.GetTotalSavingsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ValidateCardNumberToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.ValidateCardNumberToSynergyServerResponse ValidateCardNumberToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.ValidateCardNumberToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ValidateCardNumberToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.ValidateCardNumberToSynergyServerResponse> ValidateCardNumberToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.ValidateCardNumberToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SendTextMessage", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.SendTextMessageResponse SendTextMessage(Pos.Loyalty.Synergy.SynergyClient.SendTextMessageRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SendTextMessage", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.SendTextMessageResponse> SendTextMessageAsync(Pos.Loyalty.Synergy.SynergyClient.SendTextMessageRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CreateSynergyMarketingCampaign", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.CreateSynergyMarketingCampaignResponse CreateSynergyMarketingCampaign(Pos.Loyalty.Synergy.SynergyClient.CreateSynergyMarketingCampaignRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CreateSynergyMarketingCampaign", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.CreateSynergyMarketingCampaignResponse> CreateSynergyMarketingCampaignAsync(Pos.Loyalty.Synergy.SynergyClient.CreateSynergyMarketingCampaignRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetCardTransactionsToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetCardTransactionsToSynergyServerResponse GetCardTransactionsToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.GetCardTransactionsToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetCardTransactionsToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetCardTransactionsToSynergyServerResponse> GetCardTransactionsToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.GetCardTransactionsToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SynergyAppRegisterClient", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.SynergyAppRegisterClientResponse SynergyAppRegisterClient(Pos.Loyalty.Synergy.SynergyClient.SynergyAppRegisterClientRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SynergyAppRegisterClient", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.SynergyAppRegisterClientResponse> SynergyAppRegisterClientAsync(Pos.Loyalty.Synergy.SynergyClient.SynergyAppRegisterClientRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetNextCardNumber", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetNextCardNumberResponse GetNextCardNumber(Pos.Loyalty.Synergy.SynergyClient.GetNextCardNumberRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetNextCardNumber", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetNextCardNumberResponse> GetNextCardNumberAsync(Pos.Loyalty.Synergy.SynergyClient.GetNextCardNumberRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetNextCardNumberToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetNextCardNumberToSynergyServerResponse GetNextCardNumberToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.GetNextCardNumberToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetNextCardNumberToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetNextCardNumberToSynergyServerResponse> GetNextCardNumberToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.GetNextCardNumberToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetNextMobileCardNumberToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetNextMobileCardNumberToSynergyServerResponse GetNextMobileCardNumberToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.GetNextMobileCardNumberToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetNextMobileCardNumberToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetNextMobileCardNumberToSynergyServerResponse> GetNextMobileCardNumberToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.GetNextMobileCardNumberToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/VoidToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.VoidToSynergyServerResponse VoidToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.VoidToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/VoidToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.VoidToSynergyServerResponse> VoidToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.VoidToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CorporateVoids", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.CorporateVoidsResponse CorporateVoids(Pos.Loyalty.Synergy.SynergyClient.CorporateVoidsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CorporateVoids", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.CorporateVoidsResponse> CorporateVoidsAsync(Pos.Loyalty.Synergy.SynergyClient.CorporateVoidsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ConvertXmlToJSON", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.ConvertXmlToJSONResponse ConvertXmlToJSON(Pos.Loyalty.Synergy.SynergyClient.ConvertXmlToJSONRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ConvertXmlToJSON", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.ConvertXmlToJSONResponse> ConvertXmlToJSONAsync(Pos.Loyalty.Synergy.SynergyClient.ConvertXmlToJSONRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetRegistrationInfoRecent", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetRegistrationInfoRecentResponse GetRegistrationInfoRecent(Pos.Loyalty.Synergy.SynergyClient.GetRegistrationInfoRecentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetRegistrationInfoRecent", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetRegistrationInfoRecentResponse> GetRegistrationInfoRecentAsync(Pos.Loyalty.Synergy.SynergyClient.GetRegistrationInfoRecentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SyvitraMoveClientSPGlevel", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.SyvitraMoveClientSPGlevelResponse SyvitraMoveClientSPGlevel(Pos.Loyalty.Synergy.SynergyClient.SyvitraMoveClientSPGlevelRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SyvitraMoveClientSPGlevel", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.SyvitraMoveClientSPGlevelResponse> SyvitraMoveClientSPGlevelAsync(Pos.Loyalty.Synergy.SynergyClient.SyvitraMoveClientSPGlevelRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetProgramFAQToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetProgramFAQToSynergyServerResponse GetProgramFAQToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.GetProgramFAQToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetProgramFAQToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetProgramFAQToSynergyServerResponse> GetProgramFAQToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.GetProgramFAQToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetProgramIntroPageToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetProgramIntroPageToSynergyServerResponse GetProgramIntroPageToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.GetProgramIntroPageToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetProgramIntroPageToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetProgramIntroPageToSynergyServerResponse> GetProgramIntroPageToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.GetProgramIntroPageToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetSynergyCampaignCodeTest", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetSynergyCampaignCodeTestResponse GetSynergyCampaignCodeTest(Pos.Loyalty.Synergy.SynergyClient.GetSynergyCampaignCodeTestRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetSynergyCampaignCodeTest", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetSynergyCampaignCodeTestResponse> GetSynergyCampaignCodeTestAsync(Pos.Loyalty.Synergy.SynergyClient.GetSynergyCampaignCodeTestRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetSynergyCampaignCode", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetSynergyCampaignCodeResponse GetSynergyCampaignCode(Pos.Loyalty.Synergy.SynergyClient.GetSynergyCampaignCodeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetSynergyCampaignCode", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetSynergyCampaignCodeResponse> GetSynergyCampaignCodeAsync(Pos.Loyalty.Synergy.SynergyClient.GetSynergyCampaignCodeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDashboardLoginToken", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetDashboardLoginTokenResponse GetDashboardLoginToken(Pos.Loyalty.Synergy.SynergyClient.GetDashboardLoginTokenRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDashboardLoginToken", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetDashboardLoginTokenResponse> GetDashboardLoginTokenAsync(Pos.Loyalty.Synergy.SynergyClient.GetDashboardLoginTokenRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SendRequest", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.SendRequestResponse SendRequest(Pos.Loyalty.Synergy.SynergyClient.SendRequestRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SendRequest", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.SendRequestResponse> SendRequestAsync(Pos.Loyalty.Synergy.SynergyClient.SendRequestRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetRequest", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetRequestResponse GetRequest(Pos.Loyalty.Synergy.SynergyClient.GetRequestRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetRequest", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetRequestResponse> GetRequestAsync(Pos.Loyalty.Synergy.SynergyClient.GetRequestRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SendApptsData", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.SendApptsDataResponse SendApptsData(Pos.Loyalty.Synergy.SynergyClient.SendApptsDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SendApptsData", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.SendApptsDataResponse> SendApptsDataAsync(Pos.Loyalty.Synergy.SynergyClient.SendApptsDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetApptsData", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetApptsDataResponse GetApptsData(Pos.Loyalty.Synergy.SynergyClient.GetApptsDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetApptsData", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetApptsDataResponse> GetApptsDataAsync(Pos.Loyalty.Synergy.SynergyClient.GetApptsDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetMerchantRecordsToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetMerchantRecordsToSynergyServerResponse GetMerchantRecordsToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.GetMerchantRecordsToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetMerchantRecordsToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetMerchantRecordsToSynergyServerResponse> GetMerchantRecordsToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.GetMerchantRecordsToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetMerchantRecordsInPages", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetMerchantRecordsInPagesResponse GetMerchantRecordsInPages(Pos.Loyalty.Synergy.SynergyClient.GetMerchantRecordsInPagesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetMerchantRecordsInPages", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetMerchantRecordsInPagesResponse> GetMerchantRecordsInPagesAsync(Pos.Loyalty.Synergy.SynergyClient.GetMerchantRecordsInPagesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetMerchantRecords", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetMerchantRecordsResponse GetMerchantRecords(Pos.Loyalty.Synergy.SynergyClient.GetMerchantRecordsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetMerchantRecords", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetMerchantRecordsResponse> GetMerchantRecordsAsync(Pos.Loyalty.Synergy.SynergyClient.GetMerchantRecordsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetMerchantsToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetMerchantsToSynergyServerResponse GetMerchantsToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.GetMerchantsToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetMerchantsToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetMerchantsToSynergyServerResponse> GetMerchantsToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.GetMerchantsToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetMerchants", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetMerchantsResponse GetMerchants(Pos.Loyalty.Synergy.SynergyClient.GetMerchantsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetMerchants", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetMerchantsResponse> GetMerchantsAsync(Pos.Loyalty.Synergy.SynergyClient.GetMerchantsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetMerchantsDataToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetMerchantsDataToSynergyServerResponse GetMerchantsDataToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.GetMerchantsDataToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetMerchantsDataToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetMerchantsDataToSynergyServerResponse> GetMerchantsDataToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.GetMerchantsDataToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetMerchantsData", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetMerchantsDataResponse GetMerchantsData(Pos.Loyalty.Synergy.SynergyClient.GetMerchantsDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetMerchantsData", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetMerchantsDataResponse> GetMerchantsDataAsync(Pos.Loyalty.Synergy.SynergyClient.GetMerchantsDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDashboardData", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetDashboardDataResponse GetDashboardData(Pos.Loyalty.Synergy.SynergyClient.GetDashboardDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDashboardData", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetDashboardDataResponse> GetDashboardDataAsync(Pos.Loyalty.Synergy.SynergyClient.GetDashboardDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDashboardDataList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetDashboardDataListResponse GetDashboardDataList(Pos.Loyalty.Synergy.SynergyClient.GetDashboardDataListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetDashboardDataList", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetDashboardDataListResponse> GetDashboardDataListAsync(Pos.Loyalty.Synergy.SynergyClient.GetDashboardDataListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetBalancesOneGroup", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetBalancesOneGroupResponse GetBalancesOneGroup(Pos.Loyalty.Synergy.SynergyClient.GetBalancesOneGroupRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetBalancesOneGroup", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetBalancesOneGroupResponse> GetBalancesOneGroupAsync(Pos.Loyalty.Synergy.SynergyClient.GetBalancesOneGroupRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/FundraisePayment", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.FundraisePaymentResponse FundraisePayment(Pos.Loyalty.Synergy.SynergyClient.FundraisePaymentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/FundraisePayment", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.FundraisePaymentResponse> FundraisePaymentAsync(Pos.Loyalty.Synergy.SynergyClient.FundraisePaymentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/JalvonoFlagCardAsMobile", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.JalvonoFlagCardAsMobileResponse JalvonoFlagCardAsMobile(Pos.Loyalty.Synergy.SynergyClient.JalvonoFlagCardAsMobileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/JalvonoFlagCardAsMobile", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.JalvonoFlagCardAsMobileResponse> JalvonoFlagCardAsMobileAsync(Pos.Loyalty.Synergy.SynergyClient.JalvonoFlagCardAsMobileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ClientFreeTextSearch", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.ClientFreeTextSearchResponse ClientFreeTextSearch(Pos.Loyalty.Synergy.SynergyClient.ClientFreeTextSearchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ClientFreeTextSearch", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.ClientFreeTextSearchResponse> ClientFreeTextSearchAsync(Pos.Loyalty.Synergy.SynergyClient.ClientFreeTextSearchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ClientFreeTextSearchPage", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.ClientFreeTextSearchPageResponse ClientFreeTextSearchPage(Pos.Loyalty.Synergy.SynergyClient.ClientFreeTextSearchPageRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ClientFreeTextSearchPage", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.ClientFreeTextSearchPageResponse> ClientFreeTextSearchPageAsync(Pos.Loyalty.Synergy.SynergyClient.ClientFreeTextSearchPageRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetMerchantLogosToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetMerchantLogosToSynergyServerResponse GetMerchantLogosToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.GetMerchantLogosToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetMerchantLogosToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetMerchantLogosToSynergyServerResponse> GetMerchantLogosToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.GetMerchantLogosToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetMerchantLogos", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetMerchantLogosResponse GetMerchantLogos(Pos.Loyalty.Synergy.SynergyClient.GetMerchantLogosRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetMerchantLogos", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetMerchantLogosResponse> GetMerchantLogosAsync(Pos.Loyalty.Synergy.SynergyClient.GetMerchantLogosRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddSurveyPoints", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.AddSurveyPointsResponse AddSurveyPoints(Pos.Loyalty.Synergy.SynergyClient.AddSurveyPointsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddSurveyPoints", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.AddSurveyPointsResponse> AddSurveyPointsAsync(Pos.Loyalty.Synergy.SynergyClient.AddSurveyPointsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddSurveyPointsToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.AddSurveyPointsToSynergyServerResponse AddSurveyPointsToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.AddSurveyPointsToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddSurveyPointsToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.AddSurveyPointsToSynergyServerResponse> AddSurveyPointsToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.AddSurveyPointsToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddSurveyPointsLorsaVex", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.AddSurveyPointsLorsaVexResponse AddSurveyPointsLorsaVex(Pos.Loyalty.Synergy.SynergyClient.AddSurveyPointsLorsaVexRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddSurveyPointsLorsaVex", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.AddSurveyPointsLorsaVexResponse> AddSurveyPointsLorsaVexAsync(Pos.Loyalty.Synergy.SynergyClient.AddSurveyPointsLorsaVexRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddSurveyPointsLorsaVexToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.AddSurveyPointsLorsaVexToSynergyServerResponse AddSurveyPointsLorsaVexToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.AddSurveyPointsLorsaVexToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddSurveyPointsLorsaVexToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.AddSurveyPointsLorsaVexToSynergyServerResponse> AddSurveyPointsLorsaVexToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.AddSurveyPointsLorsaVexToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PostRegistration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.PostRegistrationResponse PostRegistration(Pos.Loyalty.Synergy.SynergyClient.PostRegistrationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PostRegistration", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.PostRegistrationResponse> PostRegistrationAsync(Pos.Loyalty.Synergy.SynergyClient.PostRegistrationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PostRegistrationToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.PostRegistrationToSynergyServerResponse PostRegistrationToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.PostRegistrationToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PostRegistrationToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.PostRegistrationToSynergyServerResponse> PostRegistrationToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.PostRegistrationToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PostRegistrationLong", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.PostRegistrationLongResponse PostRegistrationLong(Pos.Loyalty.Synergy.SynergyClient.PostRegistrationLongRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PostRegistrationLong", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.PostRegistrationLongResponse> PostRegistrationLongAsync(Pos.Loyalty.Synergy.SynergyClient.PostRegistrationLongRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetPeriodicGiftLoadsForCardRange", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.SetPeriodicGiftLoadsForCardRangeResponse SetPeriodicGiftLoadsForCardRange(Pos.Loyalty.Synergy.SynergyClient.SetPeriodicGiftLoadsForCardRangeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetPeriodicGiftLoadsForCardRange", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.SetPeriodicGiftLoadsForCardRangeResponse> SetPeriodicGiftLoadsForCardRangeAsync(Pos.Loyalty.Synergy.SynergyClient.SetPeriodicGiftLoadsForCardRangeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetPeriodicGiftLoadsForCards", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.SetPeriodicGiftLoadsForCardsResponse SetPeriodicGiftLoadsForCards(Pos.Loyalty.Synergy.SynergyClient.SetPeriodicGiftLoadsForCardsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetPeriodicGiftLoadsForCards", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.SetPeriodicGiftLoadsForCardsResponse> SetPeriodicGiftLoadsForCardsAsync(Pos.Loyalty.Synergy.SynergyClient.SetPeriodicGiftLoadsForCardsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetPeriodicGiftLoads", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.SetPeriodicGiftLoadsResponse SetPeriodicGiftLoads(Pos.Loyalty.Synergy.SynergyClient.SetPeriodicGiftLoadsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetPeriodicGiftLoads", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.SetPeriodicGiftLoadsResponse> SetPeriodicGiftLoadsAsync(Pos.Loyalty.Synergy.SynergyClient.SetPeriodicGiftLoadsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetVirtualTerminalAutoLogin", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetVirtualTerminalAutoLoginResponse GetVirtualTerminalAutoLogin(Pos.Loyalty.Synergy.SynergyClient.GetVirtualTerminalAutoLoginRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetVirtualTerminalAutoLogin", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetVirtualTerminalAutoLoginResponse> GetVirtualTerminalAutoLoginAsync(Pos.Loyalty.Synergy.SynergyClient.GetVirtualTerminalAutoLoginRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetRegistrationInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetRegistrationInfoResponse GetRegistrationInfo(Pos.Loyalty.Synergy.SynergyClient.GetRegistrationInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetRegistrationInfo", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetRegistrationInfoResponse> GetRegistrationInfoAsync(Pos.Loyalty.Synergy.SynergyClient.GetRegistrationInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CheckRegistrationAccount", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.CheckRegistrationAccountResponse CheckRegistrationAccount(Pos.Loyalty.Synergy.SynergyClient.CheckRegistrationAccountRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CheckRegistrationAccount", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.CheckRegistrationAccountResponse> CheckRegistrationAccountAsync(Pos.Loyalty.Synergy.SynergyClient.CheckRegistrationAccountRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SendCheckNumber", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.SendCheckNumberResponse SendCheckNumber(Pos.Loyalty.Synergy.SynergyClient.SendCheckNumberRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SendCheckNumber", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.SendCheckNumberResponse> SendCheckNumberAsync(Pos.Loyalty.Synergy.SynergyClient.SendCheckNumberRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CheckRegistrationInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.CheckRegistrationInfoResponse CheckRegistrationInfo(Pos.Loyalty.Synergy.SynergyClient.CheckRegistrationInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CheckRegistrationInfo", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.CheckRegistrationInfoResponse> CheckRegistrationInfoAsync(Pos.Loyalty.Synergy.SynergyClient.CheckRegistrationInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PostRegistrationLongToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.PostRegistrationLongToSynergyServerResponse PostRegistrationLongToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.PostRegistrationLongToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PostRegistrationLongToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.PostRegistrationLongToSynergyServerResponse> PostRegistrationLongToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.PostRegistrationLongToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PostRegistrationIntlToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.PostRegistrationIntlToSynergyServerResponse PostRegistrationIntlToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.PostRegistrationIntlToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PostRegistrationIntlToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.PostRegistrationIntlToSynergyServerResponse> PostRegistrationIntlToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.PostRegistrationIntlToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpdateRegistrationLongToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.UpdateRegistrationLongToSynergyServerResponse UpdateRegistrationLongToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.UpdateRegistrationLongToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpdateRegistrationLongToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.UpdateRegistrationLongToSynergyServerResponse> UpdateRegistrationLongToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.UpdateRegistrationLongToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PostRegistrationSpecial", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.PostRegistrationSpecialResponse PostRegistrationSpecial(Pos.Loyalty.Synergy.SynergyClient.PostRegistrationSpecialRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PostRegistrationSpecial", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.PostRegistrationSpecialResponse> PostRegistrationSpecialAsync(Pos.Loyalty.Synergy.SynergyClient.PostRegistrationSpecialRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LinkCardToAccount", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.LinkCardToAccountResponse LinkCardToAccount(Pos.Loyalty.Synergy.SynergyClient.LinkCardToAccountRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LinkCardToAccount", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.LinkCardToAccountResponse> LinkCardToAccountAsync(Pos.Loyalty.Synergy.SynergyClient.LinkCardToAccountRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CalriviaBalanceTransfer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.CalriviaBalanceTransferResponse CalriviaBalanceTransfer(Pos.Loyalty.Synergy.SynergyClient.CalriviaBalanceTransferRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CalriviaBalanceTransfer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.CalriviaBalanceTransferResponse> CalriviaBalanceTransferAsync(Pos.Loyalty.Synergy.SynergyClient.CalriviaBalanceTransferRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/JalvonoBalanceTransfer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.JalvonoBalanceTransferResponse JalvonoBalanceTransfer(Pos.Loyalty.Synergy.SynergyClient.JalvonoBalanceTransferRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/JalvonoBalanceTransfer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.JalvonoBalanceTransferResponse> JalvonoBalanceTransferAsync(Pos.Loyalty.Synergy.SynergyClient.JalvonoBalanceTransferRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpdateRegistrationSpecial", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.UpdateRegistrationSpecialResponse UpdateRegistrationSpecial(Pos.Loyalty.Synergy.SynergyClient.UpdateRegistrationSpecialRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpdateRegistrationSpecial", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.UpdateRegistrationSpecialResponse> UpdateRegistrationSpecialAsync(Pos.Loyalty.Synergy.SynergyClient.UpdateRegistrationSpecialRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PostDorrevoRegistrationLongToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.PostDorrevoRegistrationLongToSynergyServerResponse PostDorrevoRegistrationLongToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.PostDorrevoRegistrationLongToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PostDorrevoRegistrationLongToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.PostDorrevoRegistrationLongToSynergyServerResponse> PostDorrevoRegistrationLongToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.PostDorrevoRegistrationLongToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DorrevoPostRegistration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.DorrevoPostRegistrationResponse DorrevoPostRegistration(Pos.Loyalty.Synergy.SynergyClient.DorrevoPostRegistrationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DorrevoPostRegistration", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.DorrevoPostRegistrationResponse> DorrevoPostRegistrationAsync(Pos.Loyalty.Synergy.SynergyClient.DorrevoPostRegistrationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DorrevoPostRegistrationIntl", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.DorrevoPostRegistrationIntlResponse DorrevoPostRegistrationIntl(Pos.Loyalty.Synergy.SynergyClient.DorrevoPostRegistrationIntlRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DorrevoPostRegistrationIntl", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.DorrevoPostRegistrationIntlResponse> DorrevoPostRegistrationIntlAsync(Pos.Loyalty.Synergy.SynergyClient.DorrevoPostRegistrationIntlRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpdateDorrevoRegistration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.UpdateDorrevoRegistrationResponse UpdateDorrevoRegistration(Pos.Loyalty.Synergy.SynergyClient.UpdateDorrevoRegistrationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpdateDorrevoRegistration", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.UpdateDorrevoRegistrationResponse> UpdateDorrevoRegistrationAsync(Pos.Loyalty.Synergy.SynergyClient.UpdateDorrevoRegistrationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DorrevoUpdateRegistration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.DorrevoUpdateRegistrationResponse DorrevoUpdateRegistration(Pos.Loyalty.Synergy.SynergyClient.DorrevoUpdateRegistrationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DorrevoUpdateRegistration", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.DorrevoUpdateRegistrationResponse> DorrevoUpdateRegistrationAsync(Pos.Loyalty.Synergy.SynergyClient.DorrevoUpdateRegistrationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DorrevoUpdateRegistrationIntl", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.DorrevoUpdateRegistrationIntlResponse DorrevoUpdateRegistrationIntl(Pos.Loyalty.Synergy.SynergyClient.DorrevoUpdateRegistrationIntlRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DorrevoUpdateRegistrationIntl", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.DorrevoUpdateRegistrationIntlResponse> DorrevoUpdateRegistrationIntlAsync(Pos.Loyalty.Synergy.SynergyClient.DorrevoUpdateRegistrationIntlRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PostDorrevoRegistrationLongToSynergyServerTest", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.PostDorrevoRegistrationLongToSynergyServerTestResponse PostDorrevoRegistrationLongToSynergyServerTest(Pos.Loyalty.Synergy.SynergyClient.PostDorrevoRegistrationLongToSynergyServerTestRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PostDorrevoRegistrationLongToSynergyServerTest", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.PostDorrevoRegistrationLongToSynergyServerTestResponse> PostDorrevoRegistrationLongToSynergyServerTestAsync(Pos.Loyalty.Synergy.SynergyClient.PostDorrevoRegistrationLongToSynergyServerTestRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DorrevoLoadActivateGiftCard", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.DorrevoLoadActivateGiftCardResponse DorrevoLoadActivateGiftCard(Pos.Loyalty.Synergy.SynergyClient.DorrevoLoadActivateGiftCardRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DorrevoLoadActivateGiftCard", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.DorrevoLoadActivateGiftCardResponse> DorrevoLoadActivateGiftCardAsync(Pos.Loyalty.Synergy.SynergyClient.DorrevoLoadActivateGiftCardRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PushServiceToSynergyServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.PushServiceToSynergyServerResponse PushServiceToSynergyServer(Pos.Loyalty.Synergy.SynergyClient.PushServiceToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PushServiceToSynergyServer", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.PushServiceToSynergyServerResponse> PushServiceToSynergyServerAsync(Pos.Loyalty.Synergy.SynergyClient.PushServiceToSynergyServerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetCPAYGiftCardDashboardData", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetCPAYGiftCardDashboardDataResponse GetCPAYGiftCardDashboardData(Pos.Loyalty.Synergy.SynergyClient.GetCPAYGiftCardDashboardDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetCPAYGiftCardDashboardData", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetCPAYGiftCardDashboardDataResponse> GetCPAYGiftCardDashboardDataAsync(Pos.Loyalty.Synergy.SynergyClient.GetCPAYGiftCardDashboardDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetGiftCardDashboardData", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetGiftCardDashboardDataResponse GetGiftCardDashboardData(Pos.Loyalty.Synergy.SynergyClient.GetGiftCardDashboardDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetGiftCardDashboardData", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetGiftCardDashboardDataResponse> GetGiftCardDashboardDataAsync(Pos.Loyalty.Synergy.SynergyClient.GetGiftCardDashboardDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetIPhoneDeviceMessages", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetIPhoneDeviceMessagesResponse GetIPhoneDeviceMessages(Pos.Loyalty.Synergy.SynergyClient.GetIPhoneDeviceMessagesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetIPhoneDeviceMessages", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetIPhoneDeviceMessagesResponse> GetIPhoneDeviceMessagesAsync(Pos.Loyalty.Synergy.SynergyClient.GetIPhoneDeviceMessagesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DeactivateIPhoneMessage", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.DeactivateIPhoneMessageResponse DeactivateIPhoneMessage(Pos.Loyalty.Synergy.SynergyClient.DeactivateIPhoneMessageRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DeactivateIPhoneMessage", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.DeactivateIPhoneMessageResponse> DeactivateIPhoneMessageAsync(Pos.Loyalty.Synergy.SynergyClient.DeactivateIPhoneMessageRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CreateCoupon_old", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.CreateCoupon_oldResponse CreateCoupon_old(Pos.Loyalty.Synergy.SynergyClient.CreateCoupon_oldRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CreateCoupon_old", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.CreateCoupon_oldResponse> CreateCoupon_oldAsync(Pos.Loyalty.Synergy.SynergyClient.CreateCoupon_oldRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CreateCoupon", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.CreateCouponResponse CreateCoupon(Pos.Loyalty.Synergy.SynergyClient.CreateCouponRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CreateCoupon", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.CreateCouponResponse> CreateCouponAsync(Pos.Loyalty.Synergy.SynergyClient.CreateCouponRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ClientUpdateNameEmail", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.ClientUpdateNameEmailResponse ClientUpdateNameEmail(Pos.Loyalty.Synergy.SynergyClient.ClientUpdateNameEmailRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ClientUpdateNameEmail", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.ClientUpdateNameEmailResponse> ClientUpdateNameEmailAsync(Pos.Loyalty.Synergy.SynergyClient.ClientUpdateNameEmailRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ClientPasswordReset", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.ClientPasswordResetResponse ClientPasswordReset(Pos.Loyalty.Synergy.SynergyClient.ClientPasswordResetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ClientPasswordReset", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.ClientPasswordResetResponse> ClientPasswordResetAsync(Pos.Loyalty.Synergy.SynergyClient.ClientPasswordResetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ClientMoveToClient", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.ClientMoveToClientResponse ClientMoveToClient(Pos.Loyalty.Synergy.SynergyClient.ClientMoveToClientRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ClientMoveToClient", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.ClientMoveToClientResponse> ClientMoveToClientAsync(Pos.Loyalty.Synergy.SynergyClient.ClientMoveToClientRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ClientUpdateWOM", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.ClientUpdateWOMResponse ClientUpdateWOM(Pos.Loyalty.Synergy.SynergyClient.ClientUpdateWOMRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ClientUpdateWOM", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.ClientUpdateWOMResponse> ClientUpdateWOMAsync(Pos.Loyalty.Synergy.SynergyClient.ClientUpdateWOMRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ClientLinkWOMRange", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.ClientLinkWOMRangeResponse ClientLinkWOMRange(Pos.Loyalty.Synergy.SynergyClient.ClientLinkWOMRangeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ClientLinkWOMRange", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.ClientLinkWOMRangeResponse> ClientLinkWOMRangeAsync(Pos.Loyalty.Synergy.SynergyClient.ClientLinkWOMRangeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddClientToCoupon", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.AddClientToCouponResponse AddClientToCoupon(Pos.Loyalty.Synergy.SynergyClient.AddClientToCouponRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddClientToCoupon", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.AddClientToCouponResponse> AddClientToCouponAsync(Pos.Loyalty.Synergy.SynergyClient.AddClientToCouponRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BalanceInquiryWithoutMerchant", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryWithoutMerchantResponse BalanceInquiryWithoutMerchant(Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryWithoutMerchantRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BalanceInquiryWithoutMerchant", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryWithoutMerchantResponse> BalanceInquiryWithoutMerchantAsync(Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryWithoutMerchantRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BalanceInquiryWithNetwork", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryWithNetworkResponse BalanceInquiryWithNetwork(Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryWithNetworkRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BalanceInquiryWithNetwork", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryWithNetworkResponse> BalanceInquiryWithNetworkAsync(Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryWithNetworkRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BalanceInquiryPOS", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryPOSResponse BalanceInquiryPOS(Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryPOSRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BalanceInquiryPOS", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryPOSResponse> BalanceInquiryPOSAsync(Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryPOSRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BalanceInquiryPOSTest", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryPOSTestResponse BalanceInquiryPOSTest(Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryPOSTestRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BalanceInquiryPOSTest", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryPOSTestResponse> BalanceInquiryPOSTestAsync(Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryPOSTestRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BalanceInquiryPOSOver20", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryPOSOver20Response BalanceInquiryPOSOver20(Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryPOSOver20Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BalanceInquiryPOSOver20", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryPOSOver20Response> BalanceInquiryPOSOver20Async(Pos.Loyalty.Synergy.SynergyClient.BalanceInquiryPOSOver20Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ClientUpdateRegDate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.ClientUpdateRegDateResponse ClientUpdateRegDate(Pos.Loyalty.Synergy.SynergyClient.ClientUpdateRegDateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ClientUpdateRegDate", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.ClientUpdateRegDateResponse> ClientUpdateRegDateAsync(Pos.Loyalty.Synergy.SynergyClient.ClientUpdateRegDateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ClientUpdateTextOptin", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.ClientUpdateTextOptinResponse ClientUpdateTextOptin(Pos.Loyalty.Synergy.SynergyClient.ClientUpdateTextOptinRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ClientUpdateTextOptin", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.ClientUpdateTextOptinResponse> ClientUpdateTextOptinAsync(Pos.Loyalty.Synergy.SynergyClient.ClientUpdateTextOptinRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ClientUpdateEmailOptin", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.ClientUpdateEmailOptinResponse ClientUpdateEmailOptin(Pos.Loyalty.Synergy.SynergyClient.ClientUpdateEmailOptinRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ClientUpdateEmailOptin", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.ClientUpdateEmailOptinResponse> ClientUpdateEmailOptinAsync(Pos.Loyalty.Synergy.SynergyClient.ClientUpdateEmailOptinRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/MobilePaymentReg", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.MobilePaymentRegResponse MobilePaymentReg(Pos.Loyalty.Synergy.SynergyClient.MobilePaymentRegRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/MobilePaymentReg", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.MobilePaymentRegResponse> MobilePaymentRegAsync(Pos.Loyalty.Synergy.SynergyClient.MobilePaymentRegRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetBonusPoints", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.SetBonusPointsResponse SetBonusPoints(Pos.Loyalty.Synergy.SynergyClient.SetBonusPointsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetBonusPoints", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.SetBonusPointsResponse> SetBonusPointsAsync(Pos.Loyalty.Synergy.SynergyClient.SetBonusPointsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GiftLoadBonus", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GiftLoadBonusResponse GiftLoadBonus(Pos.Loyalty.Synergy.SynergyClient.GiftLoadBonusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GiftLoadBonus", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GiftLoadBonusResponse> GiftLoadBonusAsync(Pos.Loyalty.Synergy.SynergyClient.GiftLoadBonusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GiftRedeemDiscount", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GiftRedeemDiscountResponse GiftRedeemDiscount(Pos.Loyalty.Synergy.SynergyClient.GiftRedeemDiscountRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GiftRedeemDiscount", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GiftRedeemDiscountResponse> GiftRedeemDiscountAsync(Pos.Loyalty.Synergy.SynergyClient.GiftRedeemDiscountRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DorrevoTextFees", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.DorrevoTextFeesResponse DorrevoTextFees(Pos.Loyalty.Synergy.SynergyClient.DorrevoTextFeesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DorrevoTextFees", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.DorrevoTextFeesResponse> DorrevoTextFeesAsync(Pos.Loyalty.Synergy.SynergyClient.DorrevoTextFeesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddCLedgerBonus", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.AddCLedgerBonusResponse AddCLedgerBonus(Pos.Loyalty.Synergy.SynergyClient.AddCLedgerBonusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddCLedgerBonus", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.AddCLedgerBonusResponse> AddCLedgerBonusAsync(Pos.Loyalty.Synergy.SynergyClient.AddCLedgerBonusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddBonusPointsCampaing", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.AddBonusPointsCampaingResponse AddBonusPointsCampaing(Pos.Loyalty.Synergy.SynergyClient.AddBonusPointsCampaingRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddBonusPointsCampaing", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.AddBonusPointsCampaingResponse> AddBonusPointsCampaingAsync(Pos.Loyalty.Synergy.SynergyClient.AddBonusPointsCampaingRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetMultipleBirthdays", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.SetMultipleBirthdaysResponse SetMultipleBirthdays(Pos.Loyalty.Synergy.SynergyClient.SetMultipleBirthdaysRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetMultipleBirthdays", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.SetMultipleBirthdaysResponse> SetMultipleBirthdaysAsync(Pos.Loyalty.Synergy.SynergyClient.SetMultipleBirthdaysRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RedeemGiftCardOnly", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyResponse RedeemGiftCardOnly(Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RedeemGiftCardOnly", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyResponse> RedeemGiftCardOnlyAsync(Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RedeemGiftCardOnlyWithNet", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyWithNetResponse RedeemGiftCardOnlyWithNet(Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyWithNetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RedeemGiftCardOnlyWithNet", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyWithNetResponse> RedeemGiftCardOnlyWithNetAsync(Pos.Loyalty.Synergy.SynergyClient.RedeemGiftCardOnlyWithNetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LoadRewardCardMoney", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyResponse LoadRewardCardMoney(Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LoadRewardCardMoney", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyResponse> LoadRewardCardMoneyAsync(Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LoadRewardCardMoneyBatch", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchResponse LoadRewardCardMoneyBatch(Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LoadRewardCardMoneyBatch", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchResponse> LoadRewardCardMoneyBatchAsync(Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LoadRewardCardMoneyBatchTest", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchTestResponse LoadRewardCardMoneyBatchTest(Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchTestRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LoadRewardCardMoneyBatchTest", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchTestResponse> LoadRewardCardMoneyBatchTestAsync(Pos.Loyalty.Synergy.SynergyClient.LoadRewardCardMoneyBatchTestRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AllCardGiftRewardData", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.AllCardGiftRewardDataResponse AllCardGiftRewardData(Pos.Loyalty.Synergy.SynergyClient.AllCardGiftRewardDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AllCardGiftRewardData", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.AllCardGiftRewardDataResponse> AllCardGiftRewardDataAsync(Pos.Loyalty.Synergy.SynergyClient.AllCardGiftRewardDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetTransactionDetails", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetTransactionDetailsResponse GetTransactionDetails(Pos.Loyalty.Synergy.SynergyClient.GetTransactionDetailsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetTransactionDetails", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetTransactionDetailsResponse> GetTransactionDetailsAsync(Pos.Loyalty.Synergy.SynergyClient.GetTransactionDetailsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetSingleClientTransactions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetSingleClientTransactionsResponse GetSingleClientTransactions(Pos.Loyalty.Synergy.SynergyClient.GetSingleClientTransactionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetSingleClientTransactions", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetSingleClientTransactionsResponse> GetSingleClientTransactionsAsync(Pos.Loyalty.Synergy.SynergyClient.GetSingleClientTransactionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpdateClientNotes", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.UpdateClientNotesResponse UpdateClientNotes(Pos.Loyalty.Synergy.SynergyClient.UpdateClientNotesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpdateClientNotes", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.UpdateClientNotesResponse> UpdateClientNotesAsync(Pos.Loyalty.Synergy.SynergyClient.UpdateClientNotesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetClientNotes", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.GetClientNotesResponse GetClientNotes(Pos.Loyalty.Synergy.SynergyClient.GetClientNotesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetClientNotes", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.GetClientNotesResponse> GetClientNotesAsync(Pos.Loyalty.Synergy.SynergyClient.GetClientNotesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddPointsBatch", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.AddPointsBatchResponse AddPointsBatch(Pos.Loyalty.Synergy.SynergyClient.AddPointsBatchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddPointsBatch", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.AddPointsBatchResponse> AddPointsBatchAsync(Pos.Loyalty.Synergy.SynergyClient.AddPointsBatchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/VoidBatch", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.VoidBatchResponse VoidBatch(Pos.Loyalty.Synergy.SynergyClient.VoidBatchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/VoidBatch", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.VoidBatchResponse> VoidBatchAsync(Pos.Loyalty.Synergy.SynergyClient.VoidBatchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LoadPromoRewardAmount", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountResponse LoadPromoRewardAmount(Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LoadPromoRewardAmount", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountResponse> LoadPromoRewardAmountAsync(Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LoadPromoRewardAmountSql", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountSqlResponse LoadPromoRewardAmountSql(Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountSqlRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LoadPromoRewardAmountSql", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountSqlResponse> LoadPromoRewardAmountSqlAsync(Pos.Loyalty.Synergy.SynergyClient.LoadPromoRewardAmountSqlRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DeductPoints", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.DeductPointsResponse DeductPoints(Pos.Loyalty.Synergy.SynergyClient.DeductPointsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DeductPoints", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.DeductPointsResponse> DeductPointsAsync(Pos.Loyalty.Synergy.SynergyClient.DeductPointsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DeductPointsBatch", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.DeductPointsBatchResponse DeductPointsBatch(Pos.Loyalty.Synergy.SynergyClient.DeductPointsBatchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DeductPointsBatch", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.DeductPointsBatchResponse> DeductPointsBatchAsync(Pos.Loyalty.Synergy.SynergyClient.DeductPointsBatchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddPoints", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.AddPointsResponse AddPoints(Pos.Loyalty.Synergy.SynergyClient.AddPointsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddPoints", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.AddPointsResponse> AddPointsAsync(Pos.Loyalty.Synergy.SynergyClient.AddPointsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddPointsWithReferral", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.AddPointsWithReferralResponse AddPointsWithReferral(Pos.Loyalty.Synergy.SynergyClient.AddPointsWithReferralRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddPointsWithReferral", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.AddPointsWithReferralResponse> AddPointsWithReferralAsync(Pos.Loyalty.Synergy.SynergyClient.AddPointsWithReferralRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/WOMLinkCardsAllTypes", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.WOMLinkCardsAllTypesResponse WOMLinkCardsAllTypes(Pos.Loyalty.Synergy.SynergyClient.WOMLinkCardsAllTypesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/WOMLinkCardsAllTypes", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.WOMLinkCardsAllTypesResponse> WOMLinkCardsAllTypesAsync(Pos.Loyalty.Synergy.SynergyClient.WOMLinkCardsAllTypesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/WOMLinkCardsVT", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.WOMLinkCardsVTResponse WOMLinkCardsVT(Pos.Loyalty.Synergy.SynergyClient.WOMLinkCardsVTRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/WOMLinkCardsVT", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.WOMLinkCardsVTResponse> WOMLinkCardsVTAsync(Pos.Loyalty.Synergy.SynergyClient.WOMLinkCardsVTRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/WOMLinkCards", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Pos.Loyalty.Synergy.SynergyClient.WOMLinkCardsResponse WOMLinkCards(Pos.Loyalty.Synergy.SynergyClient.WOMLinkCardsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/WOMLinkCards", ReplyAction="*")]
        System.Threading.Tasks.Task<Pos.Loyalty.Synergy.SynergyClient.WOMLinkCardsResponse> WOMLinkCardsAsync(Pos.Loyalty.Synergy.SynergyClient.WOMLinkCardsRequest request);
    }
}
