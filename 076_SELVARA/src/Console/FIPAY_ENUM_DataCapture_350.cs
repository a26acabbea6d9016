using System;

namespace SELVARA.Console
{
    /// <summary>
    /// Positions in a signature-capture record, implicit from 0. Max (16) is the field count.
    /// </summary>
    public enum FIPAY_ENUM_DataCapture_350 : int
    {
        IxCmd = 0, 		/* Command indicator 02 Base on the 791abitmap1   Aq: ABIT OR CONVERT: PRIMARY OR SECONDARY */
        IxReserved_1,
        IxReserved_2,		/* Command      	 02 */
        IxActionCode,		/* Action Code       02 */
        IxReceiptInfo,		/* Receipt INFO      02 */
        IxDebitCredit,      /* DebitCredit       02 */
        IxReserved_3,
        IxStoreNumber,		/* Store Number      05 */
        IxTerminalNumber,	/* Terminal Number   2 */
        IxTranType,		/* Transaction Type  3 */
        /// <summary>
        /// IxInvoice, IxAuthCode, IxDate and IxTime sit at 10 to 13 here, not at their FIPAY_ENUM
        /// positions, so indexes cannot be carried across the two enums for these fields.
        /// </summary>
        IxInvoice,		/* Invoice Number    6 */
        IxAuthCode,		/* Auth Code         6 */
        IxDate,			/* Date              6 */
        IxTime,			/* Time              6 */
        IxCardholderName,   /* Cardholder Name   40 */
        IxSignature,        /* Signature         2000*/
        Max                 /* Max               */
    }
}
