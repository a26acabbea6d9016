/*
 * Forwards each contract operation unchanged to the WCF channel that ClientBase opens from the
 * binding and endpoint given at construction. Calls are synchronous and block until the service
 * replies or the binding's timeout ends them. Faults and communication errors surface as
 * exceptions from the channel.
 */
namespace Syrator.Gift.Valutec.ValuetecApi
{
    /// <summary>
    /// Implements the contract directly, so the client can be passed wherever ValutecWSSoap is
    /// expected. ClientBase owns the channel, and the caller must close or abort it.
    /// </summary>
    public class ValutecWSSoapClient : System.ServiceModel.ClientBase<ValutecWSSoap>, ValutecWSSoap
    {
        /// <summary>
        /// Only this explicit binding-and-address constructor exists, so no endpoint is ever read
        /// from a configuration file.
        /// </summary>
        public ValutecWSSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Each method passes its arguments through in the contract's order. Cash out differs from
        /// the rest by having no ProgramType.
        /// </summary>
        public TransactionResponse Transaction_ActivateCard(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string Amount, string ServerID, string Identifier) =>
            Channel.Transaction_ActivateCard(ClientKey, TerminalID, ProgramType, CardNumber, Amount, ServerID, Identifier);

        public TransactionResponse Transaction_AddValue(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string Amount, string ServerID, string Identifier) =>
            Channel.Transaction_AddValue(ClientKey, TerminalID, ProgramType, CardNumber, Amount, ServerID, Identifier);

        public TransactionResponse Transaction_CardBalance(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string ServerID, string Identifier) =>
            Channel.Transaction_CardBalance(ClientKey, TerminalID, ProgramType, CardNumber, ServerID, Identifier);

        public TransactionResponse Transaction_CashOut(string ClientKey, string TerminalID, string CardNumber, string Amount, string ServerID, string Identifier) =>
            Channel.Transaction_CashOut(ClientKey, TerminalID, CardNumber, Amount, ServerID, Identifier);

        public TransactionResponse Transaction_Sale(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string Amount, string ServerID, string Identifier) =>
            Channel.Transaction_Sale(ClientKey, TerminalID, ProgramType, CardNumber, Amount, ServerID, Identifier);

        public TransactionResponse Transaction_Void(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string RequestAuthCode, string ServerID, string Identifier) =>
            Channel.Transaction_Void(ClientKey, TerminalID, ProgramType, CardNumber, RequestAuthCode, ServerID, Identifier);
    }
}
