/*
 * Holds only constants: POS event and transaction type enums, each numbered from an Unknown value
 * of 0, and SELVARAHeadLength fixed at 300.
 */
using System;

namespace SELVARA.Console
{
    public class TruRatingMessage
    {
        public enum POSEventTypes
        {
            Unknown = 0,
            StartTransaction = 1,
            StartTilling = 2,
            Item = 3,
            Discount = 4,
            Customer = 5,
            ReceiptData = 6,
            EndTilling = 7,
            EndTransaction = 8
        }

        public const int SELVARAHeadLength = 300;

        public enum TranTypes
        {
            Unknown = 0 ,
            GetQuestion = 1,
            GetRatingAndTransaction = 2,
            GetQuery = 3,
            POSEvent = 4,
        }
    }
}
