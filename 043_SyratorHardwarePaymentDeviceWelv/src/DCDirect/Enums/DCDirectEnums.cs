/*
 * Enumerations of the option values used by the DCDirect layer.
 */
namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Enums
{
    internal enum DuplicateAllowType
    {
        Override = 0,
        None
    }

    internal enum CountryCode
    {
        US = 0
    }

    internal enum PaymentPrcocessingCardType
    {
        Credit = 0,
        Debit
    }

    internal enum TransactionTokenFrequency
    {
        OneTime = 0,
        Recurring
    }

    internal enum PaymentStatus
    {
        /// <summary>
        /// Neither member has an explicit value, so Captured is 0 and NotCaptured is 1.
        /// </summary>
        Captured,
        NotCaptured
    }

    /// <summary>
    /// Members are numbered from 0 in declaration order, so inserting a member shifts the value of
    /// every later one.
    /// </summary>
    internal enum TranCode
    {
        EMVSale,
        VoidSaleByRecordNo,
        VoidReturnByRecordNo,
        EMVReturn,
        AdjustByRecordNo,
        EMVPadReset,
        EMVParamDownload
    }
}
