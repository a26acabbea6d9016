/*
 * Defines the SOAP contract for the gift card web service, where every operation is serialised
 * with XmlSerializer and answers with a TransactionResponse. The client key, terminal ID, server
 * ID and identifier strings go with every call. Amounts travel as strings, so the caller must
 * format them before the call. Each operation is bound to the request action named in its
 * attribute.
 */
namespace Syrator.Gift.Valutec.ValuetecApi
{
    /// <summary>
    /// The gift card web service's SOAP contract, the operations the processor calls.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace = "urn:syrator:valutec:giftcards")]
    public interface ValutecWSSoap
    {
        /// <summary>
        /// The Action names the request sent on the wire, and ReplyAction "*" accepts a reply
        /// whatever its action header says.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "urn:syrator:valutec:giftcards/Transaction_ActivateCard", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        TransactionResponse Transaction_ActivateCard(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string Amount, string ServerID, string Identifier);

        [System.ServiceModel.OperationContractAttribute(Action = "urn:syrator:valutec:giftcards/Transaction_AddValue", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        TransactionResponse Transaction_AddValue(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string Amount, string ServerID, string Identifier);

        /// <summary>
        /// The balance query carries no amount, only the card and the caller's identifiers.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "urn:syrator:valutec:giftcards/Transaction_CardBalance", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        TransactionResponse Transaction_CardBalance(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string ServerID, string Identifier);

        /// <summary>
        /// Cash out is the only operation without a ProgramType argument, so an argument list built
        /// for the other operations does not fit it.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "urn:syrator:valutec:giftcards/Transaction_CashOut", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        TransactionResponse Transaction_CashOut(string ClientKey, string TerminalID, string CardNumber, string Amount, string ServerID, string Identifier);

        [System.ServiceModel.OperationContractAttribute(Action = "urn:syrator:valutec:giftcards/Transaction_Sale", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        TransactionResponse Transaction_Sale(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string Amount, string ServerID, string Identifier);

        /// <summary>
        /// Void names the earlier transaction by RequestAuthCode in place of an amount.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "urn:syrator:valutec:giftcards/Transaction_Void", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        TransactionResponse Transaction_Void(string ClientKey, string TerminalID, ProgramType ProgramType, string CardNumber, string RequestAuthCode, string ServerID, string Identifier);
    }
}
