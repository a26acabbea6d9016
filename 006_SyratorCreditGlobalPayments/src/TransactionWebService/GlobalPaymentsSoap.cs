/*
 * WCF service contract for the gateway's two SOAP operations, both using XmlSerializer formatting
 * and returning Response. ProcessCreditCard sends every card, amount and address field as a
 * string; GetInfo sends only credentials, transaction type and extended data.
 */
namespace Syrator.Credit.GlobalPayments.TransactionWebService
{
    /// <summary>
    /// The gateway's SOAP contract, the two operations the processor calls.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace = "urn:syrator:globalpayments:transactions")]
    public interface GlobalPaymentsSoap
    {
        /// <summary>
        /// ReplyAction "*" accepts a reply carrying any action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "urn:syrator:globalpayments:transactions/ProcessCreditCard", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Response ProcessCreditCard(string UserName, string Password, string TransType, string CardNum, string ExpDate, string MagData, string NameOnCard, string Amount, string InvNum, string PNRef, string Zip, string Street, string CVNum, string ExtData);

        [System.ServiceModel.OperationContractAttribute(Action = "urn:syrator:globalpayments:transactions/GetInfo", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Response GetInfo(string UserName, string Password, string TransType, string ExtData);
    }
}
