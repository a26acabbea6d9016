/*
 * Lists transaction domains as consecutive ints, Debit 0 to Admin 7, then Max 8.
 */
using System;

namespace SELVARA.Console
{
    public enum FIPAY_TRAN_DOMAIN : int
    {
        Debit,
        Credit,
        Check,		
        GiftCard,

        GetCard,
        GetEft,
        Void,
        Admin,	
        Max
    }
}
