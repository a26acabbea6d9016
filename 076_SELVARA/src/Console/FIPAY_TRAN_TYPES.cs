using System;

namespace SELVARA.Console
{
    /// <summary>
    /// Implicit values, so inserting a member renumbers everything after it. Sale is 0 and Max is
    /// 25.
    /// </summary>
    public enum FIPAY_TRAN_TYPES : int
    {
        Sale,
        Force,
        Refund,
        /// <summary>
        /// Each void here is its base type plus 3: VoidSale is 3, VoidForce 4, VoidRefund 5.
        /// </summary>
        VoidSale,
        VoidForce,
        VoidRefund,
        PreAuth,
        PreAuthComp,
        VoidPreAuth,
        VoidPreAuthComp,
        Eod,
        InitDebit,
		OperatorAdd,
		OperatorDelete,
		Activate,
		Reload,
		Recharge,
		DeActivate,
		BalanceInquiry,
		ECAAccept,
		ECADecline,
		PinChange,
		BinLookup,         /* New MAGIC Feature Bin Lookup and Card validation */
		RateInquiry,       /* New MAGIC Feature Bin Rate Inquiry */
		TruRating,
        Max
    }
}
