using System;
namespace SELVARA.Console
{
    /// <summary>
    /// These are option codes, not bit flags. Members are consecutive integers, so they cannot be
    /// combined with |. The group marker gives the base: Training is 10001 and Restaurant is 20001.
    /// </summary>
    public enum FIPAY_IXOPTIONS : int
    {
        /* Starting flags..without asterisks */
        Flag_Start_Without_Asterisk = 10000,
        Training,
        TelAuth,
        GetTip,
        TipAmount,
        Fleet,
        Cashback,
        DebitAckReq, //Acknowledgement request from the Debit FP7.0 send response
        RemainTender,

        FXRESP,

        /* Starting flags..with asterisks */
        Flag_Start_With_Asterisk = 20000,
        Restaurant,/*Instead of Tip*/
        CVV2,
        OrgInvoice,/*Used only in case of Credit request (Purcahse Requests) , which does not have an OrigInvoice*/

        Pos_Validate_Swipe, /*if 0 POS_Validate is not processed else POS_Validate has been processed*/
        CEM_Swiped,	/*CEM 5.5 ECR Swiped transaction directly from the card*/
        CEM_Insert,
        Contactless,
        NoExpCheck, //Skip the Expiry Date check
        NoMod10, //Skip the Mod10 check
        Emv,
        Fallback_Emv,
        NoMsrFallback,
        FromSaf,
        XmlOutput,
        NoLog,
        Tokenize,
        Kiosk,
        OriginalDate,
        Originaltime,
        CvvResp,
        AvsResp,
        Revstan,
        GetCard, /* Do Eftcard for Customer Loalty Request*/
        UEC,
        Not_Finish_Pinpad, /*PS2000 10-request, 01-response(acceptance), to use for the validation of PIN retry process in DCV */
        LocalSwiped,  /* To indication of this transaction is from local-PINPad SWiped to parse  in amigo.c */
        PinpadLocalInserted,/* To indication not to go Amigo.c as the transaction is from local-PINPad Inserted.By this time the fiPay is not aware of EMV */
        PosReceipt,
        AVS,/* Used to perform an AVS Only transaction */

        /// <summary>
        /// Pinned to 20030, the value AVS + 1 already gives. A member inserted above AVS would take
        /// the same value as TO.
        /// </summary>
        TO = 20030,

        MO = 20031,

        RetryCounter,
        TrackSequence,
        HostLogon,   /* -outside the loop */
        HostSettle,   /* -outside*/
        FX,
		NoHash,
        Max
    }
}
