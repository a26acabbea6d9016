using System;

namespace Syrator.Hardware.PaymentDevice.BraraVo.Enums
{
    /// <summary>
    /// The list of the print receipt types.
    /// </summary>
    public enum ReceiptType
    {
        /// <summary>
        /// Receipt type for Sale transactions.
        /// </summary>
        SALE,

        /// <summary>
        /// Receipt type for Void transactions.
        /// </summary>
        VOID,

        /// <summary>
        /// Receipt type for Refund transactions.
        /// </summary>
        REFUND,

        /// <summary>
        /// Receipt type for Adjust transactions.
        /// </summary>
        ADJUST
    }
}
