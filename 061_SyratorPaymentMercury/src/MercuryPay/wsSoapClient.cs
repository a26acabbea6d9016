namespace Syrator.Payment.Mercury.MercuryPay
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class wsSoapClient : System.ServiceModel.ClientBase<wsSoap>, wsSoap
    {

        public wsSoapClient()
        {
        }

        public wsSoapClient(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        public wsSoapClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public wsSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public wsSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public System.Data.DataSet CBatch(string merchant)
        {
            return base.Channel.CBatch(merchant);
        }

        public bool AllowRunAsDebit(string merchant, string pw, string account)
        {
            return base.Channel.AllowRunAsDebit(merchant, pw, account);
        }

        public string CTranDetail(string merchant, string pw, string invoice)
        {
            return base.Channel.CTranDetail(merchant, pw, invoice);
        }

        public string CAllDetail(string merchant, string pw, string invoice, string startdate, string enddate)
        {
            return base.Channel.CAllDetail(merchant, pw, invoice, startdate, enddate);
        }

        public string CAllDetailEx(string merchant, string pw, string invoice, string startdate, string enddate, string transactioncode)
        {
            return base.Channel.CAllDetailEx(merchant, pw, invoice, startdate, enddate, transactioncode);
        }

        public string CAllGiftDetail(string merchant, string pw, string invoice, string startdate, string enddate)
        {
            return base.Channel.CAllGiftDetail(merchant, pw, invoice, startdate, enddate);
        }

        public string CreditTransaction(string tran, string pw)
        {
            return base.Channel.CreditTransaction(tran, pw);
        }

        public string GiftTransaction(string tran, string pw)
        {
            return base.Channel.GiftTransaction(tran, pw);
        }

        public string LoyaltyTransaction(string tran, string pw)
        {
            return base.Channel.LoyaltyTransaction(tran, pw);
        }

        public string ACHTransaction(string tran, string pw)
        {
            return base.Channel.ACHTransaction(tran, pw);
        }

        public string ACHStatus(string merchant, string pw, string invoice, string startdate, string enddate, string fundingStatus)
        {
            return base.Channel.ACHStatus(merchant, pw, invoice, startdate, enddate, fundingStatus);
        }

        public bool AssociateAccount(string account, string identifier, string merchantid, string memo, string pw)
        {
            return base.Channel.AssociateAccount(account, identifier, merchantid, memo, pw);
        }

        public bool RemoveAccountAssociation(string account, string identifier, string merchantid, string pw)
        {
            return base.Channel.RemoveAccountAssociation(account, identifier, merchantid, pw);
        }

        public string Lookup(string tran, string pw)
        {
            return base.Channel.Lookup(tran, pw);
        }
    }
}
