using System.Collections.Generic;
using System.Xml.Serialization;
using IxriNor.Entity;

// The simulator's requests (the BraraVo XML the POS sends), with the members the simulator reads.
namespace IxriNor.Request
{
    [XmlRoot("ByPassScreenRequest")]
    public class BraraVoBypassScreenRequest : BraraVoBaseRequestResponse
    {
        public string ByPassReason { get; set; }
    }

    [XmlRoot("CancelLastTransRequest")]
    public class BraraVoCancelLastTransRequest : BraraVoBaseRequestResponse
    {
    }

    [XmlRoot("CloseTransactionRequest")]
    public class BraraVoCloseTransactionRequest : BraraVoBaseRequestResponse
    {
        public string CloseReasonCode { get; set; }
    }

    [XmlRoot("ExitAdsdkRequest")]
    public class BraraVoExitRequest : BraraVoBaseRequestResponse
    {
    }

    [XmlRoot("GetCardBINRequest")]
    public class BraraVoGetCardBINRequest : BraraVoBaseRequestResponse
    {
    }

    [XmlRoot("GetUserInputRequest")]
    public class BraraVoGetUserInputRequest : BraraVoBaseRequestResponse
    {
        public string MessageLine1 { get; set; }
        public int Type { get; set; }
        public int MaxInputLimit { get; set; }
        public int MinInputLimit { get; set; }
    }

    [XmlRoot("InitAdsdkRequest")]
    public class BraraVoInitializationRequest : BraraVoBaseRequestResponse
    {
    }

    [XmlRoot("TransRequest")]
    public class BraraVoTransRequest : BraraVoBaseRequestResponse
    {
        public PaymentType PaymentType { get; set; }
        public string CardNumber { get; set; }
        public string TransactionType { get; set; }
        public TransAmountDetails TransAmountDetails { get; set; }
        public string OrigGaldeNoTicketNum { get; set; }
        public string OrigTransactionIdentifier { get; set; }
        public bool TableProvider { get; set; }
    }

    public class TransAmountDetails
    {
        public string TransactionTotal { get; set; }
        public string TipAmount { get; set; }
    }

}
