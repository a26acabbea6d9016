namespace Syrator.Credit.Mercury.MercuryPay
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.mercurypay.com", ConfigurationName="MercuryPay.wsSoap")]
    internal interface wsSoap
    {

        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/CBatch", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.Data.DataSet CBatch(string merchant);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/AllowRunAsDebit", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool AllowRunAsDebit(string merchant, string pw, string account);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/CTranDetail", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string CTranDetail(string merchant, string pw, string invoice);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/CAllDetail", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string CAllDetail(string merchant, string pw, string invoice, string startdate, string enddate);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/CAllDetailEx", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string CAllDetailEx(string merchant, string pw, string invoice, string startdate, string enddate, string transactioncode);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/CAllGiftDetail", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string CAllGiftDetail(string merchant, string pw, string invoice, string startdate, string enddate);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/CreditTransaction", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string CreditTransaction(string tran, string pw);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/GiftTransaction", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string GiftTransaction(string tran, string pw);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/LoyaltyTransaction", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string LoyaltyTransaction(string tran, string pw);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/ACHTransaction", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string ACHTransaction(string tran, string pw);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/ACHStatus", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string ACHStatus(string merchant, string pw, string invoice, string startdate, string enddate, string fundingStatus);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/AssociateAccount", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool AssociateAccount(string account, string identifier, string merchantid, string memo, string pw);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/RemoveAccountAssociation", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool RemoveAccountAssociation(string account, string identifier, string merchantid, string pw);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.mercurypay.com/Lookup", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string Lookup(string tran, string pw);
    }
}
