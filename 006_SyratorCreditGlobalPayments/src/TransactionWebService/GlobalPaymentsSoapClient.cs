/*
 * WCF client for GlobalPaymentsSoap, built from a caller-supplied binding and endpoint address
 * instead of configuration. Each method forwards its arguments unchanged to the channel.
 */
namespace Syrator.Credit.GlobalPayments.TransactionWebService
{
    public class GlobalPaymentsSoapClient : System.ServiceModel.ClientBase<GlobalPaymentsSoap>, GlobalPaymentsSoap
    {
        public GlobalPaymentsSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public Response ProcessCreditCard(string UserName, string Password, string TransType, string CardNum, string ExpDate, string MagData, string NameOnCard, string Amount, string InvNum, string PNRef, string Zip, string Street, string CVNum, string ExtData)
        {
            // Nothing here catches faults or communication errors, so they propagate from the
            // channel to the caller.
            return Channel.ProcessCreditCard(UserName, Password, TransType, CardNum, ExpDate, MagData, NameOnCard, Amount, InvNum, PNRef, Zip, Street, CVNum, ExtData);
        }

        public Response GetInfo(string UserName, string Password, string TransType, string ExtData)
        {
            return Channel.GetInfo(UserName, Password, TransType, ExtData);
        }
    }
}
