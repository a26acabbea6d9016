namespace Pos.Loyalty.Synergy.SynergyClient
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="LoadPromoRewardAmountSql", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class LoadPromoRewardAmountSqlRequest
    {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CardholderSurrogate;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public decimal PromoAmount;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string ExpirationDate;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string CampaignID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string Promotion;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public string Description;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public decimal MinimumPurchase;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=8)]
        public Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=9)]
        public string SynergyServerLocation;
        
        public LoadPromoRewardAmountSqlRequest()
        {
        }
        
        public LoadPromoRewardAmountSqlRequest(UserCredentials UserCredentials, string MerchantNumber, string CardholderSurrogate, decimal PromoAmount, string ExpirationDate, string CampaignID, string Promotion, string Description, decimal MinimumPurchase, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            this.UserCredentials = UserCredentials;
            this.MerchantNumber = MerchantNumber;
            this.CardholderSurrogate = CardholderSurrogate;
            this.PromoAmount = PromoAmount;
            this.ExpirationDate = ExpirationDate;
            this.CampaignID = CampaignID;
            this.Promotion = Promotion;
            this.Description = Description;
            this.MinimumPurchase = MinimumPurchase;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
}
